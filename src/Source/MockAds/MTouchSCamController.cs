using UnityEngine;

/// <summary>
/// The multi-touch camera controller of a scene; a mock interstitial turns it off while it covers the screen.
/// </summary>
public class MTouchSCamController : MonoBehaviour
{
}
