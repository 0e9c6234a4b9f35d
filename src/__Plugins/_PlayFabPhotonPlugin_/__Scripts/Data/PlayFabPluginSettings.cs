/*
 * Plugin-wide static settings; until set, the bools read false, MaxRequestTime reads 0, and
 * CheckInternetConnection is null.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public static class PlayFabPluginSettings
    {
        #region Variables;

        public static StringResult LogAction;
        public static bool LogEnable { get; set; }
        public static bool ServerLogEnable { get; set; }
        public static float MaxRequestTime { get; set; }
        public static InternetConnectionResult CheckInternetConnection = null;

        #endregion;
    }
}
