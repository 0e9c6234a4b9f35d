/*
 * Internal ad backend contract: banners load, hide and destroy, while interstitials and rewarded
 * videos are fetched, checked for loading, then shown.
 */
namespace MIVEFEN.Ads.Internal
{
    internal interface IAdSetter
    {
        /// <summary>
        /// Every ad unit ID defaults to null, so callers may pass only some.
        /// </summary>
        void Init(
            string entryInterstitialAdUnitId = null,
            string ingameInterstitialAdUnitId = null,
            string rewardedVideoAdUnitId = null,
            string bannerAdUnitId = null
        );
        void LoadBanner();
        void HideBanner();
        void DestroyBanner();

        void FetchInterstitial();
        void ShowInterstitial();
        bool IsInterstitialLoaded();

        void FetchRewardedVideo();
        void ShowRewardedVideo();
        bool IsRewardedVideoLoaded();
    }
}
