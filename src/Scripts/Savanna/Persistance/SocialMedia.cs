using System;
using MIVEFEN.ProjectPluginParameters;
using Prime31;
using TwitterKit.Unity;
using UnityEngine;

/// <summary>
/// The game's social side: one persistent instance, started with the game. Following the game on Twitter pays free fuel
/// once; a tweet about the game pays free fuel at most every 12 hours.
/// </summary>
public class SocialMedia : MonoBehaviour
{
	private const string TwitterFollowedPrefsKey = "TWFollowed";
	private const string PrevTweetTimePrefsKey = "PrevTweetTimeTicks";
	private const string FollowUrlParamsKey = "twitter_follow_url";
	private const string ShareLinkParamsKey = "share_link";
	private const string SharePictureParamsKey = "share_picture_url";
	private const string TweetTextId = "tweet_fuel";
	private const double TweetCooldownHours = 12;
	private const float UsedIconAlpha = 0.15f;

	public static SocialMedia instance;

	// The mechanic's free-fuel icons, faded once their reward is taken.
	public static SpriteRenderer followFuelIcon;
	public static SpriteRenderer twitterFuelIcon;

	// What a share links to and the picture it shows, from the game's parameters.
	public static string shareLink
	{
		get { return ParameterManager.Instance.Get(ShareLinkParamsKey); }
	}

	public static string pictureUrl
	{
		get { return ParameterManager.Instance.Get(SharePictureParamsKey); }
	}

	/// <summary>
	/// Posts a share to the player's Facebook feed (signing in first) or tweets it; a posted share pays its fuel reward.
	/// </summary>
	public static void TryShare(Share share, Share.ShareType shareType)
	{
		if (shareType == Share.ShareType.Twitter)
		{
			Twitter.LogIn(
				session => Twitter.Compose(session, null, share.twParameters["status"], null, tweetId => SharePosted(share), null, null),
				null);
		}
		else if (FacebookCombo.isSessionValid())
		{
			PostToFacebook(share);
		}
		else
		{
			Action posting = null;
			posting = () =>
			{
				FacebookManager.sessionOpenedEvent -= posting;
				PostToFacebook(share);
			};
			FacebookManager.sessionOpenedEvent += posting;
			FacebookCombo.loginWithReadPermissions(new[] { "email" });
		}
	}

	private static void PostToFacebook(Share share)
	{
		Facebook.instance.graphRequest("me/feed", HTTPVerb.POST, share.fbParameters, (error, result) =>
		{
			if (string.IsNullOrEmpty(error))
				SharePosted(share);
		});
	}

	private static void SharePosted(Share share)
	{
		int fuel;
		if (share.reward.TryGetValue(Share.RewardType.Fuel, out fuel) && fuel > 0)
			PlayerData.AddFuel(fuel);
	}

	// Facebook: the local player's id and name as the Graph API last answered them (current once asked this session).
	public string fbId;
	public string fbName;
	public bool isFbLoggingIn;
	public bool isRefreshingFBUserInfo;
	public bool isFBUserInfoCurrent;

	public bool IsFbSessionValid()
	{
		return FacebookCombo.isSessionValid();
	}

	// Opens the Facebook session (asking the player to log in); isFbLoggingIn until it is open.
	public static void LoginToFb()
	{
		if (instance.isFbLoggingIn)
			return;

		instance.isFbLoggingIn = true;
		FacebookManager.sessionOpenedEvent += instance.FbSessionOpened;
		FacebookCombo.loginWithReadPermissions(new[] { "public_profile" });
	}

	private void FbSessionOpened()
	{
		FacebookManager.sessionOpenedEvent -= FbSessionOpened;
		isFbLoggingIn = false;
	}

	// Asks Facebook who the player is; finished (if any) is called once it has answered.
	public void RefreshFBUserInfo(Action finished)
	{
		isRefreshingFBUserInfo = true;
		Facebook.instance.graphRequest("me", HTTPVerb.GET, (error, result) =>
		{
			isRefreshingFBUserInfo = false;
			var me = result as System.Collections.Generic.Dictionary<string, object>;
			isFBUserInfoCurrent = string.IsNullOrEmpty(error) && me != null;
			if (isFBUserInfoCurrent)
			{
				fbId = (string)me["id"];
				fbName = (string)me["name"];
			}
			if (finished != null)
				finished();
		});
	}

	public static void Init()
	{
		if (instance)
			return;

		instance = CreationHelper.SpawnScriptInstance<SocialMedia>(PersistentAnchor.Get());
		Twitter.Init();
	}

	// An event of the player's social activity (a visit to the shop), sent on to the game's analytics.
	public void ReportEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters)
	{
		Analytics.ReportEvent(eventName, parameters);
	}

	public void FollowOnTwitter()
	{
		if (ParameterManager.Instance.Has(FollowUrlParamsKey))
			Application.OpenURL(ParameterManager.Instance.Get(FollowUrlParamsKey));

		if (PlayerPrefs.GetInt(TwitterFollowedPrefsKey, 0) == 0)
		{
			PlayerPrefs.SetInt(TwitterFollowedPrefsKey, 1);
			PlayerPrefs.Save();
			PlayerData.AddFuel(GameData.instance.freeFuelReward);
			FadeIcon(followFuelIcon);
		}
	}

	public void TweetForFuel()
	{
		if (!CanTweetForFuel())
			return;

		Twitter.LogIn(
			session => Twitter.Compose(session, null, StringManager.Get(TweetTextId), null, TweetPosted, null, null),
			null);
	}

	private bool CanTweetForFuel()
	{
		string timeTicks = PlayerPrefs.GetString(PrevTweetTimePrefsKey, string.Empty);
		long ticks;
		if (!long.TryParse(timeTicks, out ticks))
			return true;

		return (DateTime.Now - new DateTime(ticks)).TotalHours > TweetCooldownHours;
	}

	private void TweetPosted(string tweetId)
	{
		// Two tweets posted before the first one answered pay once.
		if (!CanTweetForFuel())
			return;

		PlayerPrefs.SetString(PrevTweetTimePrefsKey, DateTime.Now.Ticks.ToString());
		PlayerPrefs.Save();
		PlayerData.AddFuel(GameData.instance.freeFuelReward);
		FadeIcon(twitterFuelIcon);
	}

	private static void FadeIcon(SpriteRenderer icon)
	{
		if (icon)
		{
			Color color = icon.color;
			color.a = UsedIconAlpha;
			icon.color = color;
		}
	}
}
