/*
 * Inspector-set switch, car parameters and colour override for a debug player.
 */
using UnityEngine;

public class DebugPlayer : MonoBehaviour
{

    public bool use;
    public CarParams carParams;
    public CarColorPreset colorOverride;
}
