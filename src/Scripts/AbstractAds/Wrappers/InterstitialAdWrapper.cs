/*
 * Wraps one Google Mobile Ads interstitial for a single ad unit id and reports load success, load
 * failure and close through events. Create builds the placement and hooks its callbacks, Load
 * requests an ad, and TryShow shows a loaded one. Recreate destroys the placement and builds a
 * fresh one with the same id and queue. The SDK callbacks never raise the events directly; they
 * enqueue the calls on pendingActionQueue, so subscribers run when that queue's consumer drains
 * it.
 */
using System;
using UnityEngine;
using MIVEFEN.Networking;
using MIVEFEN.Ads.Internal;

namespace MIVEFEN.Ads.Wrappers
{
    public class InterstitialAdWrapper
    {
        public event Action<string> AdLoadSuccessEvent;
        public event Action<string, string> AdLoadFailEvent;
        public event Action<string> AdClosedEvent;

        public GoogleMobileAds.Api.InterstitialAd placement;
        public string id;
        bool initialized;
        bool isLoading;
        IBlockingQueue<Action> pendingActionQueue;
        public bool wasUsed;

        public bool IsInitialized()
        {
            return initialized;
        }

        public void Create(string id, IBlockingQueue<Action> pendingActionQueue)
        {
            // A second Create while initialized is ignored, so id and queue change only through
            // Recreate.
            if (!initialized)
            {
                this.id = id;
                placement = new GoogleMobileAds.Api.InterstitialAd(id);
                placement.OnAdLoaded += OnAdLoaded;
                placement.OnAdFailedToLoad += OnAdFailedToLoad;
                placement.OnAdClosed += OnAdClosed;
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
            // Before Create there is no placement, so this returns false rather than dereferencing
            // null.
            return initialized ? placement.IsLoaded() : false;
		}

		public bool TryShow()
		{
            if (IsLoaded())
            {
                placement.Show();
                return true;
            }
            return false;
		}

        public void Load()
        {
            // No second request is sent while an ad is loaded or a request is in flight: isLoading
            // stays true until OnAdLoaded or OnAdFailedToLoad clears it.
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
                placement.LoadAd(request);
            }
        }

        void OnAdClosed(object sender, EventArgs e)
        {
            if (AdClosedEvent != null)
                pendingActionQueue.Enqueue(() => { AdClosedEvent(id); });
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
                // A null args object still yields a message, and the local fixes the text that the
                // queued action passes.
                string msg = e != null ? e.Message : "nullmessage";
                pendingActionQueue.Enqueue(() => { AdLoadFailEvent(id, msg); });
            }
        }

        public void Recreate()
        {
            if (initialized)
            {
                placement.OnAdLoaded -= OnAdLoaded;
                placement.OnAdFailedToLoad -= OnAdFailedToLoad;
                placement.OnAdClosed -= OnAdClosed;
                placement.Destroy();

                // These are reset before Create because Create returns early while initialized is
                // true.
                initialized = false;
                isLoading = false;
                wasUsed = false;

                Create(id, pendingActionQueue);
            }
        }
    }
}
