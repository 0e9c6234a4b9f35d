/*
 * Error callback whose FacebookUserData argument is nullable, so it may arrive without any user
 * data.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void LinkFacebookError(ErrorType errorType, string msg, FacebookUserData? userData);
}
