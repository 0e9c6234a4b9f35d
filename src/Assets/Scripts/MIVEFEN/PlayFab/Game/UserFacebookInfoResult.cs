/*
 * Callback delegate that receives a single UserFacebookInfo value.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void UserFacebookInfoResult(UserFacebookInfo info);
}
