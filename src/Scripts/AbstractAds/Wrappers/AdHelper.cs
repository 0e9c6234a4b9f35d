/*
 * Shares a list of test device ids and reads test mode from Parameters.debugAdsEnabled.
 */
using System.Collections.Generic;

namespace MIVEFEN.Ads.Internal
{
    public static class AdHelper
    {
        public static readonly List<string> testDevices = new List<string>();

        public static bool testModeEnabled
        {
            get { return Parameters.debugAdsEnabled; }
        }
    }
}
