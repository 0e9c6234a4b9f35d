/*
 * Reports the screen's shape and a few device capabilities. The three screen properties share one
 * lazy calculation. The first read runs RefreshAspectRatio, which fills the raw ratio, the UI
 * range and a bucketed ScreenRatio. Later reads return the cached values, because no branch leaves
 * the bucket unset. The remaining methods query Application or SystemInfo on every call.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Ads.Internal
{
    internal static class Device
    {
        /// <summary>
        /// RatioUnset marks the cache as not yet computed; every property getter tests this one
        /// field.
        /// </summary>
        private static ScreenRatio screenAspect = ScreenRatio.RatioUnset;
        private static float screenAspectRaw = 0;
        private static float uiRange = 0;


        private static string LogTag
        {
            get
            {
                return "[Device] ";
            }
        }


        public static ScreenRatio ScreenAspect
        {
            get
            {
                if (screenAspect == ScreenRatio.RatioUnset)
                    RefreshAspectRatio();

                return screenAspect;
            }
        }

        public static float ScreenAspectRaw
        {
            get
            {
                if (screenAspect == ScreenRatio.RatioUnset)
                    RefreshAspectRatio();

                return screenAspectRaw;
            }
        }

        public static float UIRange
        {
            get
            {
                if (screenAspect == ScreenRatio.RatioUnset)
                    RefreshAspectRatio();

                return uiRange;
            }
        }


        private static void RefreshAspectRatio()
        {
            // Long side divided by short side, so the value is at least 1 in either orientation;
            // 1080x1920 gives 1.777.
            screenAspectRaw = Screen.width > Screen.height ? 
                (float)Screen.width / (float)Screen.height : (float)Screen.height / (float)Screen.width;
            // Both branches equal width over height: 1920x1080 gives 1.777, and 1080x1920 gives
            // 0.5625.
            uiRange = Screen.width > Screen.height ? screenAspectRaw : 1.0f / screenAspectRaw;
            screenAspect = ScreenRatio.RatioUnset;

            // Buckets the orientation-free ratio; 1.777 falls through to the last branch and
            // becomes Ratio169.
            if (screenAspectRaw >= 1.32f && screenAspectRaw <= 1.49f)
            {
                // Approx 4:3 (iPad and others)
                screenAspect = ScreenRatio.Ratio43;
            }
            else if (screenAspectRaw > 1.49f && screenAspectRaw <= 1.59f)
            {
                // Approx 3:2 (iPhone 3G, iPhone 3GS, iPod 2G, etc)
                screenAspect = ScreenRatio.Ratio32;
            }
            else if (screenAspectRaw > 1.59f && screenAspectRaw <= 1.74f)
            {
                // Approx 16:10 (just in case)
                screenAspect = ScreenRatio.Ratio1610;
            }
            else if (screenAspectRaw > 1.74f)
            {
                // Approx 16:9 (iPhone 4, iPhone 5, iPod 4G, iPod 5G, Android, etc)
                screenAspect = ScreenRatio.Ratio169;
            }
            else
            {
                // Ratios below 1.32, such as 1.0 for a square screen, are logged and treated as
                // 4:3.
                Logger.LogWarning(LogTag, "Unsupported ratio");
                screenAspect = ScreenRatio.Ratio43;
            }
        }

        public static bool IsConnected()
        {
            return !(Application.internetReachability == NetworkReachability.NotReachable);
        }

        public static bool SupportsShadows()
        {
            return SystemInfo.supportsShadows;
        }

        public static bool IsHardwareDecent()
        {
            // A plain substring test on the model string: any model containing "iPhone2" or
            // "iPhone3" counts as not decent.
            return !(SystemInfo.deviceModel.Contains("iPhone2") || SystemInfo.deviceModel.Contains("iPhone3"));
        }
    }
}
