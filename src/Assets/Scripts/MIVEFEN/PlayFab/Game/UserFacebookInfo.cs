namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The Facebook id and name a player saved on the server.
    public class UserFacebookInfo
    {
        public string FacebookId;
        public string FullName;
    }
}
