/*
 * Inspector-set switches and overrides for a debug opponent and its car colour.
 */
using UnityEngine;

public class DebugOpponent : MonoBehaviour
{
    public bool use;
    public bool forceUse;

    public Opponent opponent;
    public CarColorPreset colorOverride;
}
