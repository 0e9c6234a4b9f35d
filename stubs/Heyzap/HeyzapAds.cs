// Stand-in for the Heyzap ads SDK (namespace Heyzap): Start, and the interstitial, incentivized (rewarded video) and banner
// ads. An ad is always available; Fetch reports "available", Show reports "show" then (rewarded) "incentivized_result_complete"
// then "hide", all on the next frame through the display listener the game set. A banner shows ("loaded") and hides.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options) { }

        public static void HideDebugLogs() { }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        static void Call(string state, string tag) { if (listener != null) listener(state, tag); }

        public static bool IsAvailable() { return true; }

        public static void Fetch() { StandIn.HeyzapCallbacks.Report(Call, "available"); }

        public static void Show() { StandIn.HeyzapCallbacks.Report(Call, "show", "hide"); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        static void Call(string state, string tag) { if (listener != null) listener(state, tag); }

        public static bool IsAvailable() { return true; }

        public static void Fetch() { StandIn.HeyzapCallbacks.Report(Call, "available"); }

        // Watched to the end: the reward is reported before the ad goes away.
        public static void Show() { StandIn.HeyzapCallbacks.Report(Call, "show", "incentivized_result_complete", "hide"); }
    }

    public class HZBannerShowOptions
    {
        public string Position { get; set; }
    }

    public static class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        static void Call(string state, string tag) { if (listener != null) listener(state, tag); }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            StandIn.HeyzapCallbacks.Report(Call, "loaded");
        }

        public static void Hide() { }

        public static void Destroy() { }
    }
}

namespace StandIn
{
    // Delivers the SDK's callbacks on the next frame, as the native SDK does from its own thread.
    internal static class HeyzapCallbacks
    {
        const string Tag = "default";
        // On the next frame, calls the ad's listener (the one set at that time) with each state in turn.
        internal static void Report(Action<string, string> call, params string[] states)
        {
            SdkCallbacks.Post(() => { foreach (string state in states) call(state, Tag); });
        }

    }
}
