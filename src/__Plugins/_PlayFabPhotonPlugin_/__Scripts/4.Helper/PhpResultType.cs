namespace MIVEFEN.PlayFabPhotonPlugin
{
    // How the PHP endpoint answered; ConnectionFailed when it could not be reached.
    public enum PhpResultType
    {
        Success,
        ConnectionFailed
    }
}
