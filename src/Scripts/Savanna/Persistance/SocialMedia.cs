using System;
using MIVEFEN.ProjectPluginParameters;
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
	private const string TweetTextId = "tweet_fuel";
	private const double TweetCooldownHours = 12;
	private const float UsedIconAlpha = 0.15f;

	public static SocialMedia instance;

	// The mechanic's free-fuel icons, faded once their reward is taken.
	public static SpriteRenderer followFuelIcon;
	public static SpriteRenderer twitterFuelIcon;

	public static void Init()
	{
		if (instance)
			return;

		instance = CreationHelper.SpawnScriptInstance<SocialMedia>(PersistentAnchor.Get());
		Twitter.Init();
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
