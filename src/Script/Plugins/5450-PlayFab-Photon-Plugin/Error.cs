namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A request failed: why, and the server's message if any.
    public delegate void Error(ErrorType errorType, string msg);
}
