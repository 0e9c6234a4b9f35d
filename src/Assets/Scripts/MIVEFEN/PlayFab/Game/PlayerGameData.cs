/*
 * Class holding a game string and a UserFacebookInfo reference.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public class PlayerGameData
    {
        public string game;
        public UserFacebookInfo facebookInfo;
    }
}
