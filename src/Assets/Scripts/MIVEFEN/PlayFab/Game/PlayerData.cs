namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A player on a leaderboard: the PlayFab id and the Facebook data saved for it, if any.
    public struct PlayerData
    {
        public string playfabId;
        public UserFacebookInfo facebookInfo;
    }
}
