/// <summary>
/// Pays the free fuel reward for rewarded videos started through TryShowRewardedVideo. The
/// showingFuelVideo flag is set from TryShowVideo's result, cleared when the video closes, and
/// consumed by the first reward callback, so each start pays fuel at most once. A mock Dismissed
/// event is passed to InterstitialClosed.
/// </summary>
public class AdManager : MIVEFEN.Ads.AdManagerBase<AdManager>
{
	public enum InterstitialMockEvent
	{
		Dismissed
	}

	private bool showingFuelVideo;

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
