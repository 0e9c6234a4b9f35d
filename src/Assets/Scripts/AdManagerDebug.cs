/*
 * Debug screen for the MoPubUniversal ad wrapper, drawn with immediate-mode GUI buttons that
 * create and destroy banners and request and show interstitial and video ads. Awake initialises
 * the wrapper, subscribes to its ad events and picks phone or tablet ad units. The received and
 * closed handlers keep ads loaded by requesting the next one. The Show Interstitial button starts
 * a countdown that Update shows on a TextMesh, and the Delay buttons lengthen or shorten it. A
 * second TextMesh shows the time since the last input.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdManagerDebug : MonoBehaviour
{
	/// <summary>
	/// Seconds that Show Interstitial waits before showing. SetDelay changes it in steps of 5 and
	/// keeps it at zero or above; being static, every instance shares it.
	/// </summary>
	public static float inGameInterstitialDelay;
	public static float interstitialDelay;

	private bool isInterstitialAdReady;

	private string _bannerPhoneAdUnitId = "YOUR_BANNER_PHONE_AD_UNIT_ID";
	private string _bannerTabletAdUnitId = "YOUR_BANNER_TABLET_AD_UNIT_ID";
	private string _interstitialPhoneAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private string _interstitialTabletAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private string _bannerAdUnitId = string.Empty;
	private string _interstitialAdUnitId = string.Empty;

	public static string _videoAdUnitId = "YOUR_VIDEO_AD_UNIT_ID";
	
	private bool isVideoInterstitialAdReady;

	public static float entryInterstitialDelay = 1.3f;
	public TextMesh videoAdNetwork;
	public TextMesh videoAdReward;
	public TextMesh timeSinceLastTouch;
	public TextMesh  adShwodelay;
	public TextMesh  timeToShow;
	/// <summary>
	/// Seconds since the last key or touch, reset to zero in Update whenever any input is held.
	/// </summary>
	float timePassed = 0;
	int minutes;
	int seconds;
	string minutesStr;
	string secondsStr;
	string allLevelTimeStr;
	/// <summary>
	/// Remaining seconds shown on timeToShow; it only counts down while showClicked is true.
	/// </summary>
	float timeToShowAd;
	bool showClicked;

	void Awake()
	{
		// Keeps the device screen from dimming while the ad tests run.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Intializes the singleton instance
		MoPubUniversal.Init();

		// Each handler added here is removed again in OnDestroy, so the static events keep no
		// reference to a destroyed component.
		MoPubUniversal.BannerReceiveFailedEvent += BannerReceiveFailed;
		// Interstitial ads
		MoPubUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
		MoPubUniversal.InterstitialReceivedEvent += InterstitialAdReceived;
		MoPubUniversal.InterstitialClosedEvent += InterstitialAdClosed;
		// Video interstitial ads
		MoPubUniversal.VideoInterstitialReceivedEvent += VideoAdReceived;
		MoPubUniversal.VideoInterstitialClosedEvent += VideoInterstitialAdClosed;

		// Rewarded video ads events
		MoPubUniversal.VideoAdFinishedEvent += VideoAdFinished;

		// Runs after Init because IsTablet queries the wrapper for the screen size.
		if (IsTablet())
		{
			_bannerAdUnitId = _bannerTabletAdUnitId;
			_interstitialAdUnitId = _interstitialTabletAdUnitId;
		}
		else
		{
			_bannerAdUnitId = _bannerPhoneAdUnitId;
			_interstitialAdUnitId = _interstitialPhoneAdUnitId;
		}
		// Starts a loop that keeps refreshing the network and reward labels.
		SetVideoAdNetwork();
	}

	/// <summary>
	/// Both checks must pass: a 7-inch screen that cannot fit a tablet banner still gets the phone
	/// ad units.
	/// </summary>
	private bool IsTablet()
	{
		// We check the screen inch size and ratio
		return MoPubUniversal.GetScreenInchSize() > 6.0f && MoPubUniversal.CanFitTabletBanner();
	}

	void OnDestroy()
	{
		MoPubUniversal.BannerReceiveFailedEvent -= BannerReceiveFailed;
		// Interstitial ads
		MoPubUniversal.InterstitialReceiveFailedEvent -= InterstitialReceiveFailed;
		// Video interstitial ads
		MoPubUniversal.VideoInterstitialReceivedEvent -= VideoAdReceived;
		MoPubUniversal.InterstitialClosedEvent -= InterstitialAdClosed;
		MoPubUniversal.VideoInterstitialClosedEvent -= VideoInterstitialAdClosed;
		MoPubUniversal.InterstitialReceivedEvent -= InterstitialAdReceived;
		// Rewarded video ads
		MoPubUniversal.VideoAdFinishedEvent -= VideoAdFinished;
	}

	void OnGUI()
	{
		// Vertical offset of the buttons
		var offsetY = 5.0f;
		var sizeX = 5.0f;

		// If either side is at least 960 pixels, buttons are 310x80, otherwise 150x40, so rows sit
		// 90 or 50 pixels apart.
		var buttonWidth = Screen.width >= 960 || Screen.height >= 960 ? 310 : 150;	
		var buttonHeight = Screen.width >= 960 || Screen.height >= 960 ? 80 : 40;	

		// Used space for each button on the screen
		var space = buttonHeight + 10.0f;
		
		if (GUI.Button(new Rect(sizeX, offsetY, buttonWidth, buttonHeight), "Create Standard Banner (bottom right)"))
		{
			MoPubUniversal.CreateStandardBanner(_bannerAdUnitId, MoPubAdPos.BOTTOM_RIGHT);
		}

		// The += inside the Rect moves each button one row down before it is drawn.
		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight), "Destroy Banner"))
		{
			MoPubUniversal.DestroyBanner();
		}



		GUI.color = Color.green;
		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight), "Request Interstitial"))
		{
			MoPubUniversal.RequestInterstitial(_interstitialAdUnitId);
			Invoke ("SetVideoAdNetwork", 1);
			showClicked = false;
			// Resets the countdown to the current delay but leaves it paused until Show is
			// clicked.
			timeToShowAd = inGameInterstitialDelay;
		}
		
		// Readiness is polled on every GUI pass and only tints the next button green or red;
		// clicking it does nothing.
		isInterstitialAdReady = MoPubUniversal.IsInterstitialReady(_interstitialAdUnitId);
		if (isInterstitialAdReady)
		{
			GUI.color = Color.green;
		}
		else
		{
			GUI.color = Color.red;
		}
		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight),
			"Is Interstitial ready ?"))
		{
		}
		
		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight), "Show Interstitial"))
		{
			interstitialDelay = inGameInterstitialDelay;
			// A pending show is dropped if SetDelay runs before the delay elapses.
			Invoke("ShowInterstitialAfterDelay", interstitialDelay);
			showClicked = true;
		}
		GUI.color = Color.white;

		// The second column sits against the right edge with a 5-pixel margin.
		sizeX = Screen.width - buttonWidth - 5.0f;
		offsetY = 5.0f;

		if (GUI.Button(new Rect(sizeX, offsetY, buttonWidth, buttonHeight), "Get video ad amount"))
		{
			MoPubUniversal.GetVideoAdsRewardAmount();
		}

		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight),
			"Delay +5"))
		{
			SetDelay(5.0f);
		}

		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight),
			"Delay -5"))
		{
			SetDelay(-5.0f);
		}

		GUI.color = Color.green;
		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight),
			"Request video interstitial"))
		{
			MoPubUniversal.RequestVideoInterstitial(_videoAdUnitId);
		}
		
		isVideoInterstitialAdReady = MoPubUniversal.IsVideoInterstitialReady(_videoAdUnitId);
		if (isVideoInterstitialAdReady)
		{
			GUI.color = Color.green;
		}
		else
		{
			GUI.color = Color.red;
		}
		if (GUI.Button(new Rect(sizeX, offsetY += space, buttonWidth, buttonHeight),
			"Show video interstitial"))
		{
			// You can delay the show of the ad
			MoPubUniversal.ShowVideoInterstitial(_videoAdUnitId);
		}
	}

	void SetVideoAdNetwork()
	{
		videoAdNetwork.text = MoPubUniversal.GetVideoAdNetowrk();
		videoAdReward.text = MoPubUniversal.GetVideoAdsRewardAmount();
		// Reschedules itself every 0.01 seconds, so the labels follow the wrapper's current
		// network and reward.
		Invoke("SetVideoAdNetwork", 0.01f);
	}

	void ShowInterstitialAfterDelay()
	{
		MoPubUniversal.ShowInterstitial(_interstitialAdUnitId);
	}

	void InterstitialReceiveFailed()
	{
	}

	void RequestInterstitialAgain()
	{
		MoPubUniversal.RequestInterstitial(_interstitialAdUnitId);
	}

	void BannerReceiveFailed()
	{
		// Retries a failed banner after 30 seconds, using the same unit and position as the
		// button.
		Invoke("RequestBannerAgain", 30.0f);
	}

	void RequestBannerAgain()
	{
		MoPubUniversal.CreateStandardBanner(_bannerAdUnitId, MoPubAdPos.BOTTOM_RIGHT);
	}

	void VideoAdReceived()
	{
		// Re-checks readiness before flagging InstantVideo, so the flags are set only when a video
		// can really be shown.
		if (MoPubUniversal.IsVideoInterstitialReady (_videoAdUnitId)) {
			InstantVideo.instance.SetHasAd (true);
			InstantVideo.instance.SetCanShow (true);
		}
	}

	void InterstitialAdReceived()
	{
		
	}

	void InterstitialAdClosed()
	{
		// Requesting on close keeps one interstitial loading for the next show.
		MoPubUniversal.RequestInterstitial(_interstitialAdUnitId);
	}

	void VideoInterstitialAdClosed()
	{
		MoPubUniversal.RequestVideoInterstitial (_videoAdUnitId);
	}

	void VideoAdFinished(string status)
	{
	}

	string SetTimeLabel(float time)
	{
		// For example, 125.7 seconds gives 2 minutes and 5 seconds, shown as "02:05". Values of
		// 100 minutes or more show three digits.
		minutes = (int)(time/60);
		seconds = (int)(time%60);
		if (minutes <10)
		{
			minutesStr = "0" + minutes.ToString();
		}
		else
		{
			minutesStr = minutes.ToString();
		}
		
		if (seconds <10)
		{
			secondsStr = "0" + seconds.ToString();
		}
		else
		{
			secondsStr = seconds.ToString();
		}
		
		allLevelTimeStr = minutesStr + ":" + secondsStr;
		return allLevelTimeStr;
	}

	void SetDelay(float val)
	{
		inGameInterstitialDelay += val;
		// Lowering 3 seconds by 5 gives 0, not -2.
		if (inGameInterstitialDelay < 0)
			inGameInterstitialDelay = 0;
		adShwodelay.text = SetTimeLabel (inGameInterstitialDelay);
		timeToShowAd = inGameInterstitialDelay;
		showClicked = false;
		// Changing the delay cancels any scheduled show, and clearing showClicked stops the
		// countdown.
		CancelInvoke("ShowInterstitialAfterDelay");
	}

	void Update()
	{
		timePassed += Time.deltaTime;
		if(Input.anyKey)
			timePassed = 0.0f;

		if (showClicked) {
			if(timeToShowAd >= 0)
				timeToShowAd -= Time.deltaTime;
		}

		timeSinceLastTouch.text = SetTimeLabel (timePassed);
		// The countdown can drop just below zero; the label then stops updating and keeps its last
		// value.
		if(timeToShowAd >= 0)
			timeToShow.text = SetTimeLabel (timeToShowAd);
	}
}
