using UnityEngine;

// Steadies (or, enabled for a moment, shakes) the camera it sits on; the race cameras switch it on and off.
// How it moves the camera is rendering only.
public class SteadyCam : MonoBehaviour
{
}
