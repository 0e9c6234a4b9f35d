namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A step failed; the caller's data comes back with the error.
    public delegate void CustomDataError(ErrorType errorType, string msg, object customData);
}
