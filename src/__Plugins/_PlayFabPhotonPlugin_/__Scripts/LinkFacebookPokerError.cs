/*
 * Same shape as LinkFacebookError, but it carries a nullable FacebookUserPokerData instead.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void LinkFacebookPokerError(ErrorType errorType, string msg, FacebookUserPokerData? userData);
}
