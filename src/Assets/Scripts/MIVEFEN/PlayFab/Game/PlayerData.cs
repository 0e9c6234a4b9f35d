/*
 * Pairs a playfabId string with a UserFacebookInfo reference for one player.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public struct PlayerData
    {
        public string playfabId;
        public UserFacebookInfo facebookInfo;
    }
}
