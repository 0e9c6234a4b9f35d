/*
 * Failure callback with the account type, an error type, a message and an untyped custom data
 * object.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void AuthenticationFail(AccountType linkType, ErrorType errorType, string msg, object customData);
}
