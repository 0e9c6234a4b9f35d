/*
 * Success callback with the account type and an untyped custom data object.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void AuthenticationSuccess(AccountType linkType, object customData);
}
