/*
 * Error callback with an error type, a message and an untyped custom data object.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void CustomDataError(ErrorType errorType, string msg, object customData);
}
