/*
 * Class holding a FacebookId string and a FullName string.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public class UserFacebookInfo
    {
        public string FacebookId;
        public string FullName;
    }
}
