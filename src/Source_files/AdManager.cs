/// <summary>
/// The game's ads: a rewarded video shown through TryShowRewardedVideo pays free fuel (GameData.freeFuelReward);
/// one shown through TryShowVideo pays what its caller gives on RewardedVideoReceivedRewardEvent.
/// </summary>
public class AdManager : MIVEFEN.Ads.AdManagerBase<AdManager>
{
	public enum InterstitialMockEvent
	{
		Dismissed
	}

	private bool showingFuelVideo;

	// The ad unit of the MoPub videos the instant video promo plays, from the game's parameters.
	public static string videoAdUnitId
	{
		get { return MIVEFEN.ProjectPluginParameters.ParameterManager.Instance.Get("mopub_video_ad_unit_id"); }
	}

	public bool TryShowRewardedVideo()
	{
		showingFuelVideo = TryShowVideo();
		return showingFuelVideo;
	}

	protected override void OnRewardedVideoRewarded()
	{
		if (showingFuelVideo)
		{
			showingFuelVideo = false;
			PlayerData.AddFuel(GameData.instance.freeFuelReward);
		}
	}

	protected override void OnRewardedVideoClosed()
	{
		showingFuelVideo = false;
	}

	/// <summary>
	/// What a mock interstitial (debug ads) reports in place of the ad network.
	/// </summary>
	public void PassMockInterstitialEvent(InterstitialMockEvent mockEvent)
	{
		switch (mockEvent)
		{
			case InterstitialMockEvent.Dismissed:
				InterstitialClosed();
				break;
		}
	}
}
