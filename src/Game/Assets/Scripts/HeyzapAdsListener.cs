/*
 * Bridges Heyzap display callbacks to static C# events. Init runs once, either directly or lazily
 * through the listener properties, and registers one handler each for interstitial, incentivized
 * and banner ads, storing those delegates. Each handler compares the SDK's state string with fixed
 * names and raises the matching event when it has subscribers; the ad tag argument is ignored.
 * HeyzapManager calls Init after starting the SDK.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;

namespace MIVEFEN.Ads.Internal
{
    public class HeyzapAdsListener
    {
        /// <summary>
        /// Interstitial events, raised by INTERSTITIAL_AdHandler for the states available,
        /// fetch_failed, hide, show, failed and click.
        /// </summary>
        public static event System.Action onInterstitialReceivedEvent;
        public static event System.Action onInterstitialReceiveFailedEvent;
        public static event System.Action onInterstitialDismissedEvent;
        public static event System.Action onInterstitialShownEvent;
        public static event System.Action onInterstitialShowFailedEvent;
        public static event System.Action onInterstitialClickedEvent;

        /// <summary>
        /// Incentivized ad events; the two reward events follow the complete and incomplete
        /// incentivized results.
        /// </summary>
        public static event System.Action onRewardedVideoReceivedEvent;
        public static event System.Action onRewardedVideoReceiveFailedEvent;
        public static event System.Action onRewardedVideoShownEvent;
        public static event System.Action onRewardedVideoShowFailedEvent;
        public static event System.Action onRewardedVideoReceivedRewardEvent;
        public static event System.Action onRewardedVideoFailedReceiveRewardEvent;
        public static event System.Action onRewardedVideoDismissedEvent;
        public static event System.Action onRewardedVideoLeavingApplicationEvent;
        public static event System.Action onRewardedVideoClickedEvent;

        /// <summary>
        /// Banner events for the loaded and error states.
        /// </summary>
        public static event System.Action onBannerReceivedEvent;
        public static event System.Action onBannerReceiveFailedEvent;

        private static string tag = "[HeyzapAdsListener] ";
        /// <summary>
        /// Guards Init so the handlers are registered with the SDK only once.
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// Hold the registered delegates so the properties return the same instances that the SDK
        /// received.
        /// </summary>
        private static HZInterstitialAd.AdDisplayListener interstitialAdListener;
        private static HZIncentivizedAd.AdDisplayListener rewardedVideoAdListener;
        private static HZBannerAd.AdDisplayListener bannerAdListener;
        

        /// <summary>
        /// An instance property over static state: reading it on any instance runs Init first if
        /// needed.
        /// </summary>
        public HZIncentivizedAd.AdDisplayListener RewardedVideoAdListener
        {
            get
            {
                if (rewardedVideoAdListener == null)
                    Init();
                return rewardedVideoAdListener;
            }
        }
        public HZInterstitialAd.AdDisplayListener InterstitialAdListener
        {
            get
            {
                if (interstitialAdListener == null)
                    Init();
                return interstitialAdListener;
            }
        }
        public static HZBannerAd.AdDisplayListener BannerAdListener
        {
            get
            {
                if (bannerAdListener == null)
                    Init();
                return bannerAdListener;
            }
        }


        public static void Init()
        {
            if (initialized)
                return;

            // Set before registering, so any second call, including one from a property getter,
            // returns at once.
            initialized = true;

            // Interstitial ad events listeners setup
            HZInterstitialAd.AdDisplayListener adDisplayListener = INTERSTITIAL_AdHandler;
            interstitialAdListener = adDisplayListener;
            HZInterstitialAd.SetDisplayListener(adDisplayListener);

            // Video ad events listeners setup
            HZIncentivizedAd.AdDisplayListener adDisplayListener2 = VIDEO_AdHandler;
            rewardedVideoAdListener = adDisplayListener2;
            HZIncentivizedAd.SetDisplayListener(adDisplayListener2);

            // Banner ad events handlers setup
            HZBannerAd.AdDisplayListener adDisplayListener3 = BANNER_AdHandler;
            bannerAdListener = adDisplayListener3;
            HZBannerAd.SetDisplayListener(adDisplayListener3);
        }


        private static void INTERSTITIAL_AdHandler(string adState, string adTag)
        {
            // The checks are independent and the state names are distinct, so one callback raises
            // at most one event. The null check skips events with no subscribers.
            if (adState.Equals("show") && onInterstitialShownEvent != null)
                onInterstitialShownEvent();
            if (adState.Equals("hide") && onInterstitialDismissedEvent != null)
                onInterstitialDismissedEvent();
            if (adState.Equals("click") && onInterstitialClickedEvent != null)
                onInterstitialClickedEvent();
            if (adState.Equals("failed") && onInterstitialShowFailedEvent != null)
                onInterstitialShowFailedEvent();
            if (adState.Equals("available") && onInterstitialReceivedEvent != null)
                onInterstitialReceivedEvent();
            if (adState.Equals("fetch_failed") && onInterstitialReceiveFailedEvent != null)
                onInterstitialReceiveFailedEvent();
        }

        private static void VIDEO_AdHandler(string adState, string adTag)
        {
            if (adState.Equals("show") && onRewardedVideoShownEvent != null)
                onRewardedVideoShownEvent();
            if (adState.Equals("hide") && onRewardedVideoDismissedEvent != null)
                onRewardedVideoDismissedEvent();
            if (adState.Equals("click") && onRewardedVideoClickedEvent != null)
                onRewardedVideoClickedEvent();
            if (adState.Equals("failed") && onRewardedVideoShowFailedEvent != null)
                onRewardedVideoShowFailedEvent();
            if (adState.Equals("available") && onRewardedVideoReceivedEvent != null)
                onRewardedVideoReceivedEvent();
            if (adState.Equals("fetch_failed") && onRewardedVideoReceiveFailedEvent != null)
                onRewardedVideoReceiveFailedEvent();
            // The audio_starting state is reported through the leaving-application event.
            if (adState.Equals("audio_starting") && onRewardedVideoLeavingApplicationEvent != null)
                onRewardedVideoLeavingApplicationEvent();
            // The reward outcome arrives as its own state, separate from hide.
            if (adState.Equals("incentivized_result_complete") && onRewardedVideoReceivedRewardEvent != null)
                onRewardedVideoReceivedRewardEvent();
            if (adState.Equals("incentivized_result_incomplete") && onRewardedVideoFailedReceiveRewardEvent != null)
                onRewardedVideoFailedReceiveRewardEvent();
        }

        private static void BANNER_AdHandler(string adState, string adTag)
        {
            // Banner states use different names from those of the other two handlers.
            if (adState == "loaded" && onBannerReceivedEvent != null)
                onBannerReceivedEvent();
            if (adState == "error" && onBannerReceiveFailedEvent != null)
                onBannerReceiveFailedEvent();
        }
    }
}
