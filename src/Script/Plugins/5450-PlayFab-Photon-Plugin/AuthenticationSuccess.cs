namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A login of that account type succeeded.
    public delegate void AuthenticationSuccess(AccountType linkType, object customData);
}
