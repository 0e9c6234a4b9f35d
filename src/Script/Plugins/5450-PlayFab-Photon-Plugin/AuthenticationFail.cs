namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A login of that account type failed.
    public delegate void AuthenticationFail(AccountType linkType, ErrorType errorType, string msg, object customData);
}
