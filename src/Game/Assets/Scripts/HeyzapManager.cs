/*
 * Implements IAdSetter on Heyzap's static ad classes, with each method forwarding to one SDK call.
 * Init must run first. It starts the SDK with the publisher id read from ParameterManager, hides
 * SDK logs, and then registers HeyzapAdsListener's handlers. Its ad unit id parameters are not
 * used.
 */
using Heyzap;
using MIVEFEN.ProjectPluginParameters;

namespace MIVEFEN.Ads.Internal
{
	public class HeyzapManager : IAdSetter
	{
		public bool IsRewardedVideoLoaded()
		{
			return HZIncentivizedAd.IsAvailable();
		}

		public bool IsInterstitialLoaded()
		{
			return HZInterstitialAd.IsAvailable();
		}

		public void HideBanner()
		{
			HZBannerAd.Hide();
		}

		public void FetchInterstitial()
		{
			HZInterstitialAd.Fetch();
		}

		public void ShowInterstitial()
		{
			HZInterstitialAd.Show();
		}

		public void FetchRewardedVideo()
		{
			HZIncentivizedAd.Fetch();
		}

		public void ShowRewardedVideo()
		{
			HZIncentivizedAd.Show();
		}

		public void Init(string entryInterstitialAdUnitId = null, string ingameInterstitialAdUnitId = null, string rewardedVideoAdUnitId = null, string bannerAdUnitId = null)
		{
			// The publisher id comes from the project parameter store under the key
			// heyzap_publisher_id.
			HeyzapAds.Start(ParameterManager.Instance.Get("heyzap_publisher_id"), 0);
			HeyzapAds.HideDebugLogs();

			HeyzapAdsListener.Init();
		}

		public void DestroyBanner()
		{
			HZBannerAd.Destroy();
		}

		public void LoadBanner()
		{
			HZBannerShowOptions bannerShowOptions = new HZBannerShowOptions();
			bannerShowOptions.Position = "bottom";

			// Shows the banner anchored at the bottom of the screen.
			HZBannerAd.ShowWithOptions(bannerShowOptions);
		}


	}
}
