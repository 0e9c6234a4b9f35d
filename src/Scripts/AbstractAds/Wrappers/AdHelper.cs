using System.Collections.Generic;

namespace MIVEFEN.Ads.Internal
{
    /// <summary>
    /// What the ad wrappers ask of every request: in test mode (the debug ads of the ads plugin's parameters) the
    /// devices listed here get test ads only.
    /// </summary>
    public static class AdHelper
    {
        public static readonly List<string> testDevices = new List<string>();

        public static bool testModeEnabled
        {
            get { return Parameters.debugAdsEnabled; }
        }
    }
}
