namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The Facebook data saved for the player (null if none).
    public delegate void UserFacebookInfoResult(UserFacebookInfo info);
}
