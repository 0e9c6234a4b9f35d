/*
 * Wraps the Google Mobile Ads rewarded video for one ad unit id and reports load success, load
 * failure and close through events. Create subscribes to the SDK's shared
 * RewardBasedVideoAd.Instance. Load requests an ad only when none is loaded or loading, and passes
 * the id with each request. TryShow clears hasRewarded, OnAdRewarded sets it, and OnAdClosed
 * reports it, so the close event tells whether a reward came during that showing. As in the
 * interstitial wrapper, every callback is deferred through pendingActionQueue.
 */
using System;
using UnityEngine;
using MIVEFEN.Networking;
using MIVEFEN.Ads.Internal;

namespace MIVEFEN.Ads.Wrappers
{
    public class RewardedVideoWrapper
    {
        public event Action<string> AdLoadSuccessEvent;
        public event Action<string, string> AdLoadFailEvent;
        public event Action<string, bool> AdClosedEvent;

        public GoogleMobileAds.Api.RewardBasedVideoAd placement;
        public string id;
        bool initialized;
        /// <summary>
        /// True once the SDK reports a reward for the current showing; it is reset on show and
        /// after close.
        /// </summary>
        bool hasRewarded;
        bool isLoading;
        IBlockingQueue<Action> pendingActionQueue;

        public bool IsInitialized()
        {
            return initialized;
        }

        public void Create(string id, IBlockingQueue<Action> pendingActionQueue)
        {
            if (!initialized)
            {
                this.id = id;
                placement = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
                placement.OnAdLoaded += OnAdLoaded;
                placement.OnAdFailedToLoad += OnAdFailedToLoad;
                placement.OnAdClosed += OnAdClosed;
                placement.OnAdRewarded += OnAdRewarded;
                this.pendingActionQueue = pendingActionQueue;
                initialized = true;
            }
	    }

	    public bool IsLoading()
	    {
		    return initialized ? isLoading : false;
        }

        public bool IsLoaded()
        {
            return initialized ? placement.IsLoaded() : false;
        }

        public void Load()
        {
            // A pending request blocks further Load calls until a load callback clears isLoading.
            if (initialized && !IsLoaded() && !IsLoading())
            {
                isLoading = true;

                GoogleMobileAds.Api.AdRequest.Builder builder = new GoogleMobileAds.Api.AdRequest.Builder();
                if (AdHelper.testModeEnabled)
                {
                    foreach (string device in AdHelper.testDevices)
                    {
                        builder.AddTestDevice(device);
                    }
                }
                GoogleMobileAds.Api.AdRequest request = builder.Build();
                placement.LoadAd(request, id);
            }
        }

        public bool TryShow()
        {
            if (IsLoaded())
            {
                hasRewarded = false;
                placement.Show();

                return true;
            }
            return false;
        }

        void OnAdRewarded(object sender, GoogleMobileAds.Api.Reward e)
        {
            hasRewarded = true;
        }

        void OnAdClosed(object sender, EventArgs e)
        {
            if (AdClosedEvent != null)
            {
                // This copy is taken before the reset below, so the queued action keeps the value:
                // an ad that rewarded and then closed reports (id, true) even though hasRewarded
                // is already false when the action runs.
                bool hasRewardedTmp = hasRewarded;
                pendingActionQueue.Enqueue(() => { AdClosedEvent(id, hasRewardedTmp); });
            }
            hasRewarded = false;
        }

        void OnAdLoaded(object sender, EventArgs e)
        {
            isLoading = false;
            if (AdLoadSuccessEvent != null)
                pendingActionQueue.Enqueue(() => { AdLoadSuccessEvent(id); });
        }

        void OnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
        {
            isLoading = false;
            if (AdLoadFailEvent != null)
            {
                // A null args object is reported with the fixed text.
                string msg = e != null ? e.Message : "nullmessage";
                pendingActionQueue.Enqueue(() => { AdLoadFailEvent(id, msg); });
            }
        }
    }
}
