// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api).
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            // Loading always succeeds and OnAdFailedToLoad is never raised, unlike the SDK, whose
            // network load can fail.
            loaded = true;
            StandIn.SdkCallbacks.Post(() => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandIn.SdkCallbacks.Post(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance { get { return instance; } }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            StandIn.SdkCallbacks.Post(() => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            // Nothing is displayed and every show grants a reward, while the SDK raises
            // OnAdRewarded only when the video is watched through.
            StandIn.SdkCallbacks.Post(() =>
            {
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}

