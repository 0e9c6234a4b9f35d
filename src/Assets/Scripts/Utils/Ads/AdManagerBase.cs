/*
 * Generic base for a lazily created, scene-surviving ad manager singleton that runs rewarded
 * videos and interstitials through an IAdSetter backed by HeyzapManager. Init must run before the
 * other methods do any work: it creates the setter, subscribes to the listener's static events and
 * fetches ads. Refresh re-fetches whatever is not loaded, and runs again whenever a video or
 * interstitial closes or fails to show. A granted reward calls the subclass hook and then the
 * static reward event.
 */
using System;
using UnityEngine;
using MIVEFEN.Ads.Internal;

namespace MIVEFEN.Ads
{
	/// <summary>
	/// T is the subclass itself, so Instance is typed as that subclass and each subclass gets its
	/// own static instance and event.
	/// </summary>
	public abstract class AdManagerBase<T> : MonoBehaviour where T : AdManagerBase<T>
	{
		private static T instance;

		public static event Action RewardedVideoReceivedRewardEvent;

		private IAdSetter adSetter;
		private bool initialized;

		public static T Instance
		{
			get
			{
				// Unity's overloaded bool check also treats a destroyed manager as missing, so a
				// new one is created.
				if (!instance)
					instance = CreateNew();
				return instance;
			}
		}

		private static T CreateNew()
		{
			GameObject go = new GameObject(typeof(T).Name);
			// The host object survives scene loads, so the subscriptions made in Init stay
			// attached to a live manager.
			DontDestroyOnLoad(go);
			return go.AddComponent<T>();
		}

		public void Init()
		{
			// The guard stops a second call from subscribing again, which would run each handler
			// twice per event.
			if (initialized)
				return;

			adSetter = new HeyzapManager();
			adSetter.Init(Parameters.entryInterstitialAdUnitId, Parameters.ingameInterstitialAdUnitId,
				Parameters.rewardedVideoAdUnitId, Parameters.phoneBannerAdUnitId);

			HeyzapAdsListener.onRewardedVideoReceivedRewardEvent += RewardedVideoRewarded;
			HeyzapAdsListener.onRewardedVideoDismissedEvent += RewardedVideoClosed;
			HeyzapAdsListener.onRewardedVideoShowFailedEvent += RewardedVideoClosed;
			HeyzapAdsListener.onInterstitialDismissedEvent += InterstitialClosed;
			HeyzapAdsListener.onInterstitialShowFailedEvent += InterstitialClosed;

			initialized = true;
			Refresh();
		}

		public void Refresh()
		{
			// Before Init adSetter is null, so this check also keeps it from being used; offline,
			// nothing is fetched.
			if (!initialized || !Device.IsConnected())
				return;

			// Videos are neither fetched nor reported ready while Parameters.disableVideo is set.
			if (!Parameters.disableVideo && !adSetter.IsRewardedVideoLoaded())
				adSetter.FetchRewardedVideo();
			if (!adSetter.IsInterstitialLoaded())
				adSetter.FetchInterstitial();
		}

		public bool IsVideoReady()
		{
			return initialized && !Parameters.disableVideo && Device.IsConnected() && adSetter.IsRewardedVideoLoaded();
		}

		public bool TryShowVideo()
		{
			if (!IsVideoReady())
				return false;

			// true only means the show was requested; the reward arrives later through the
			// listener event, and a failed show arrives as a close.
			adSetter.ShowRewardedVideo();
			return true;
		}

		protected virtual void OnRewardedVideoRewarded()
		{
		}

		protected virtual void OnRewardedVideoClosed()
		{
		}

		private void RewardedVideoRewarded()
		{
			OnRewardedVideoRewarded();
			if (RewardedVideoReceivedRewardEvent != null)
				RewardedVideoReceivedRewardEvent();
		}

		private void RewardedVideoClosed()
		{
			OnRewardedVideoClosed();
			// Fetching after a close lets the next video load for the next TryShowVideo.
			Refresh();
		}

		protected void InterstitialClosed()
		{
			Refresh();
		}

		private void OnDestroy()
		{
			// Mirrors the subscriptions in Init, since the static listener events would otherwise
			// keep calling a destroyed manager.
			HeyzapAdsListener.onRewardedVideoReceivedRewardEvent -= RewardedVideoRewarded;
			HeyzapAdsListener.onRewardedVideoDismissedEvent -= RewardedVideoClosed;
			HeyzapAdsListener.onRewardedVideoShowFailedEvent -= RewardedVideoClosed;
			HeyzapAdsListener.onInterstitialDismissedEvent -= InterstitialClosed;
			HeyzapAdsListener.onInterstitialShowFailedEvent -= InterstitialClosed;
		}
	}
}
