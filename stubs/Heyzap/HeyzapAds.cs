// Stand-in for the Heyzap ads SDK (namespace Heyzap).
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

        /// <summary>
        /// Always true, even before Fetch, whereas the Heyzap SDK reports an ad available only once
        /// one is fetched.
        /// </summary>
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

        /// <summary>
        /// Every show reports a complete incentivized view with nothing displayed, while the SDK
        /// reports an incomplete result when the user skips.
        /// </summary>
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
    internal static class HeyzapCallbacks
    {
        const string Tag = "default";
        internal static void Report(Action<string, string> call, params string[] states)
        {
            SdkCallbacks.Post(() => { foreach (string state in states) call(state, Tag); });
        }

    }
}
