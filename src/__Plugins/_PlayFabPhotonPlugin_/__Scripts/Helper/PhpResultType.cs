/*
 * Two outcomes for PhpResult; because Success comes first, a default PhpResult reads as Success.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public enum PhpResultType
    {
        Success,
        ConnectionFailed
    }
}
