/*
 * Shared mutable static settings for the ad code: ad unit IDs, behaviour flags, a connectivity
 * query and a network-change callback.
 */
using System;
using UnityEngine;

namespace MIVEFEN.Ads.Internal
{
    internal static class Parameters { 
        public static string entryInterstitialAdUnitId;
        public static string ingameInterstitialAdUnitId;
        public static string rewardedVideoAdUnitId;
        public static string phoneBannerAdUnitId;
        public static string tabletBannerAdUnitId;

        public static bool disposeEntryInterstitial;
        public static bool shouldWaitForAd;
        public static bool disableVideo;
        public static bool logsEnabled;
        public static bool debugAdsEnabled;

        /// <summary>
        /// Defaults to null, so invoking it before assignment throws NullReferenceException.
        /// </summary>
        public static Func<bool> isConnected;
        public static Action<bool> OnNetworkStateChanged;
    }
}
