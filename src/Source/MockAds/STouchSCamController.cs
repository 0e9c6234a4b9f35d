using UnityEngine;

/// <summary>
/// The single-touch camera controller of a scene; a mock interstitial turns it off while it covers the screen.
/// </summary>
public class STouchSCamController : MonoBehaviour
{
}
