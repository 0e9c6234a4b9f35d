namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Another player found by GetPlayers: the last game the player recorded (JSON) and the Facebook data saved for it.
    public class PlayerGameData
    {
        public string game;
        public UserFacebookInfo facebookInfo;
    }
}
