/*
 * Links the game to Twitter and Facebook for rewards. Posted shares pay fuel or cash. Facebook
 * login and following on Twitter each pay once, and tweets pay with a 12-hour cooldown. It also
 * opens Facebook app-request dialogs to send or ask for gifts and keys. The dialog's data is kept
 * in requestInDialog so the completion callback knows what was sent. The first gift sent each
 * local day pays daily cash. Static Init must run first, because it creates the single persistent
 * instance that the static helpers dereference. Flags, ids and times persist in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.ProjectPluginParameters;
using Prime31;
using TwitterKit.Unity;
using UnityEngine;

public class SocialMedia : MonoBehaviour
{
	private const string TwitterFollowedPrefsKey = "TWFollowed";
	private const string PrevTweetTimePrefsKey = "PrevTweetTimeTicks";
	private const string FollowUrlParamsKey = "twitter_follow_url";
	private const string ShareLinkParamsKey = "share_link";
	private const string SharePictureParamsKey = "share_picture_url";
	private const string TweetTextId = "tweet_fuel";
	/// <summary>
	/// A tweet pays again only after more than this many hours since the last paid one.
	/// </summary>
	private const double TweetCooldownHours = 12;
	private const float UsedIconAlpha = 0.15f;

	public static SocialMedia instance;

	/// <summary>
	/// Set by other code; FadeIcon tolerates either icon being unset or destroyed.
	/// </summary>
	public static SpriteRenderer followFuelIcon;
	public static SpriteRenderer twitterFuelIcon;

	public static string shareLink
	{
		get { return ParameterManager.Instance.Get(ShareLinkParamsKey); }
	}

	public static string pictureUrl
	{
		get { return ParameterManager.Instance.Get(SharePictureParamsKey); }
	}

	public static void TryShare(Share share, Share.ShareType shareType)
	{
		if (shareType == Share.ShareType.Twitter)
		{
			// The Twitter path logs in, then composes the share's status text; the reward comes
			// from the compose callback. The Facebook path posts at once when a session exists.
			// Otherwise it attaches one-shot login handlers and logs in with the email permission.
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
			// Both delegates are declared before either is assigned, so each lambda can
			// unsubscribe both. Either outcome detaches both handlers, so a later login does not
			// post this share.
			Action posting = null;
			Action<P31Error> failed = null;
			posting = () =>
			{
				FacebookManager.sessionOpenedEvent -= posting;
				FacebookManager.loginFailedEvent -= failed;
				PostToFacebook(share);
			};
			failed = error =>
			{
				FacebookManager.sessionOpenedEvent -= posting;
				FacebookManager.loginFailedEvent -= failed;
			};
			FacebookManager.sessionOpenedEvent += posting;
			FacebookManager.loginFailedEvent += failed;
			FacebookCombo.loginWithReadPermissions(new[] { "email" });
		}
	}

	private static void PostToFacebook(Share share)
	{
		Facebook.instance.graphRequest("me/feed", HTTPVerb.POST, share.fbParameters, (error, result) =>
		{
			// A reward is paid only when the graph request reports no error.
			if (string.IsNullOrEmpty(error))
				SharePosted(share);
		});
	}

	private static void SharePosted(Share share)
	{
		int fuel, silver;
		// Only positive amounts are paid. Silver is added as Cash to both PlayerData and
		// ProfileData.
		if (share.reward.TryGetValue(Share.RewardType.Fuel, out fuel) && fuel > 0)
			PlayerData.AddFuel(fuel);
		if (share.reward.TryGetValue(Share.RewardType.Silver, out silver) && silver > 0)
		{
			PlayerData.AddCurrency(CurrencyType.Cash, silver);
			ProfileData.AddCash(silver);
		}
	}

	public string fbId;
	public string fbName;
	public bool isFbLoggingIn;
	public bool isRefreshingFBUserInfo;
	public bool isFBUserInfoCurrent;

	public bool IsFbSessionValid()
	{
		return FacebookCombo.isSessionValid();
	}

	public static void LoginToFb()
	{
		// The guard stops a second call from subscribing the handlers twice while a login is
		// running.
		if (instance.isFbLoggingIn)
			return;

		instance.isFbLoggingIn = true;
		FacebookManager.sessionOpenedEvent += instance.FbSessionOpened;
		FacebookManager.loginFailedEvent += instance.FbLoginFailed;
		FacebookCombo.loginWithReadPermissions(new[] { "public_profile" });
	}

	private void FbSessionOpened()
	{
		FacebookManager.sessionOpenedEvent -= FbSessionOpened;
		FacebookManager.loginFailedEvent -= FbLoginFailed;
		isFbLoggingIn = false;
		// ReceivedRewardForFacebook makes the login reward a one-time payment.
		if (!PlayerData.ReceivedRewardForFacebook)
			PlayerData.ReceiveRewardForFacebook(GameData.instance.facebookLoginReward);
	}

	private void FbLoginFailed(P31Error error)
	{
		FacebookManager.sessionOpenedEvent -= FbSessionOpened;
		FacebookManager.loginFailedEvent -= FbLoginFailed;
		isFbLoggingIn = false;
	}

	public void RefreshFBUserInfo(Action finished)
	{
		isRefreshingFBUserInfo = true;
		Facebook.instance.graphRequest("me", HTTPVerb.GET, (error, result) =>
		{
			isRefreshingFBUserInfo = false;
			var me = result as System.Collections.Generic.Dictionary<string, object>;
			// The info counts as current only when there is no error and the result is a
			// dictionary. On failure, fbId and fbName keep their earlier values, and finished runs
			// in both cases.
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
		// Repeat calls return early, so the listeners below are attached only once.
		if (instance)
			return;

		instance = CreationHelper.SpawnScriptInstance<SocialMedia>(PersistentAnchor.Get());
		Twitter.Init();

		instance.gameObject.AddComponent<FBEventListener>();
		FacebookManager.dialogCompletedWithUrlEvent += instance.RequestDialogCompleted;
		instance.LoadSavedKeyCodes();
		SocialMediaDeleter.Init();
		FBEventListener.sessionOpened += SocialMediaDeleter.CheckRequestsToDelete;
		SocialMediaRewardChecker.Init(instance.gameObject);
		SocialMediaRewardChecker.instance.StartCheck();
	}

	public void ReportEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters)
	{
		Analytics.ReportEvent(eventName, parameters);
	}

	public void FollowOnTwitter()
	{
		// The reward below does not depend on the URL being configured; the saved flag alone
		// limits it to one payment per device.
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
		// A missing or unparseable time allows a tweet.
		if (!long.TryParse(timeTicks, out ticks))
			return true;

		// Local time is used. With the last tweet at 08:00, 20:00 exactly is still blocked, and
		// 20:00:01 is allowed.
		return (DateTime.Now - new DateTime(ticks)).TotalHours > TweetCooldownHours;
	}

	private void TweetPosted(string tweetId)
	{
		// Two tweets posted before the first one answered pay once.
		if (!CanTweetForFuel())
			return;

		// The time is stored before paying, so CanTweetForFuel blocks the next callback.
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

	public enum RequestType
	{
		Send,
		AskFor
	}

	public enum RewardType
	{
		Fuel,
		PowerBoost
	}

	private const string DailyStatePrefsKey = "DAILY_STATE";
	private const string DailyDayPrefsKey = "DAILY_DAY";
	private const string ReceivedKeysPrefsKey = "RECEIVED_KEYS";
	private const string ExcludedSendIdsPrefsKey = "EXCLUDED_SEND_IDS";
	private const string ExcludedSendKeyIdsPrefsKey = "EXCLUDED_SEND_KC_IDS";
	private const string KeyCodeData = "SEND|KC";
	private const string PlayerBoxPrefabPath = "Prefabs/ReturnFavorPlayerBox";

	/// <summary>
	/// Raised with the dialog's result URL after a SEND request completes.
	/// </summary>
	public static event Action<string> itemWasSend;

	public static bool dailyFreeCarNotifOnce;
	public static bool dailyNotifCenterNotifOnce;

	public static int SecondsUntilDayEnd
	{
		// Whole seconds to local midnight, truncated, e.g. 23:59:30.6 gives 29.
		get { return (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds; }
	}

	public List<string> fbDonorsIds = new List<string>();
	public List<string> fbRequesterIds = new List<string>();
	public List<string> fuelRequestIds = new List<string>();
	public List<string> powerBoostsRequestIds = new List<string>();
	public List<string> fuelAskIds = new List<string>();
	public List<string> powerBoostsAskIds = new List<string>();
	public List<string> receivedKeys = new List<string>();

	/// <summary>
	/// Counters kept beside the id lists; UseFuel and UsePowerBoost decrement the donor counts.
	/// </summary>
	public int donorFuelCnt;
	public int donorPbCnt;
	public int prevFuelCnt;
	public int prevPowerBoostCnt;
	public int donorsCnt;
	public int requestersCnt;

	/// <summary>
	/// Data of the request dialog now open, read and cleared by RequestDialogCompleted.
	/// </summary>
	private string requestInDialog;
	/// <summary>
	/// One-shot callback set by SendKey and run when the key dialog completes.
	/// </summary>
	private Action<string> keySent;
	/// <summary>
	/// Maps a pending key request id to the asking user's id; CheckAskPopups shows the first one.
	/// </summary>
	private readonly Dictionary<string, string> keyAsks = new Dictionary<string, string>();
	/// <summary>
	/// Request ids already answered in this session, so CreatePopupAskForKeyCode does not queue
	/// them again.
	/// </summary>
	private readonly HashSet<string> keyAsksAnswered = new HashSet<string>();

	public void CreateRequest(RequestType requestType, RewardType rewardType, bool appUsersOnly, string idList = null)
	{
		// For example, Send with Fuel gives data SEND|FUEL and message id
		// social_request_send_fuel, and AskFor with PowerBoost gives ASK|PB.
		string request = requestType == RequestType.Send ? "SEND" : "ASK";
		string reward = rewardType == RewardType.Fuel ? "FUEL" : "PB";
		string messageId = "social_request_" + request.ToLowerInvariant() + "_" + reward.ToLowerInvariant();
		ShowRequestDialog(request + "|" + reward, messageId, idList, appUsersOnly);
	}

	private void ShowRequestDialog(string data, string messageId, string idList, bool appUsersOnly)
	{
		if (!FacebookCombo.isSessionValid())
		{
			// Without a session this only starts login and drops the request; the caller must ask
			// again after login.
			LoginToFb();
			return;
		}

		var options = new Dictionary<string, string> { { "message", StringManager.Get(messageId) }, { "data", data } };
		if (!string.IsNullOrEmpty(idList))
			options["to"] = idList;
		if (appUsersOnly)
			options["filters"] = "app_users";
		requestInDialog = data;
		FacebookCombo.showDialog("apprequests", options);
	}

	private void RequestDialogCompleted(string url)
	{
		// The data is read and cleared first, so a later dialog's completion is never matched to
		// this request. Only a URL containing request= counts as sent.
		string data = requestInDialog;
		requestInDialog = null;
		if (data == null || url == null || !url.Contains("request="))
			return;

		if (data == KeyCodeData)
		{
			if (keySent != null)
				keySent(url);
			return;
		}
		// Only SEND requests count toward the daily gift and itemWasSend; ASK requests stop here.
		if (!data.StartsWith("SEND"))
			return;
		DailyGiftSent();
		if (itemWasSend != null)
			itemWasSend(url);
	}

	public static void RemoveFromPlayerList(string id, bool isRequester)
	{
		if (isRequester)
		{
			instance.fbRequesterIds.Remove(id);
			// The cached count is reset from the list after every removal.
			instance.requestersCnt = instance.fbRequesterIds.Count;
		}
		else
		{
			instance.fbDonorsIds.Remove(id);
			instance.donorsCnt = instance.fbDonorsIds.Count;
		}
	}

	public int GetDonorsCount()
	{
		return donorsCnt;
	}

	public int GetRequestersCount()
	{
		return requestersCnt;
	}

	public int GetFuelCountInt()
	{
		return fuelRequestIds.Count;
	}

	public string GetFuelCount()
	{
		return GetFuelCountInt().ToString();
	}

	public int GetPowerBoostsCountInt()
	{
		return powerBoostsRequestIds.Count;
	}

	public string GetPowerBoostsCount()
	{
		return GetPowerBoostsCountInt().ToString();
	}

	public void UseFuel(bool delFromServ)
	{
		SocialMediaDeleter.DeleteFuel(delFromServ);
		UpdateFuelCnt();
		// The remaining request ids are saved in the JoinIds format.
		PlayerPrefs.SetString("FUEL_IDS", JoinIds(fuelRequestIds));
		PlayerPrefs.Save();
	}

	public void UsePowerBoost(bool delFromServ)
	{
		SocialMediaDeleter.DeletePowerBoost(delFromServ);
		UpdatePowerBoostCount();
		PlayerPrefs.SetString("PB_IDS", JoinIds(powerBoostsRequestIds));
		PlayerPrefs.Save();
	}

	public void UpdateFuelCnt()
	{
		// Clamped so the count never goes below zero. The value is written without a
		// PlayerPrefs.Save; the caller UseFuel saves.
		donorFuelCnt = Mathf.Max(0, donorFuelCnt - 1);
		PlayerPrefs.SetInt("FUEL_CNT", donorFuelCnt);
	}

	public void UpdatePowerBoostCount()
	{
		donorPbCnt = Mathf.Max(0, donorPbCnt - 1);
		PlayerPrefs.SetInt("PB_CNT", donorPbCnt);
	}

	private static string JoinIds(List<string> ids)
	{
		string joined = string.Empty;
		// Every id is followed by '|', e.g. [a, b] gives a|b| and an empty list gives empty text.
		// Readers split with RemoveEmptyEntries, which drops the trailing piece.
		foreach (string id in ids)
			joined = joined + id + "|";
		return joined;
	}

	public int GetDailyCashAmount()
	{
		return GameData.instance.socialDailyCash;
	}

	private static string Today
	{
		// The local date as text, compared by string equality with the stored day.
		get { return DateTime.Now.ToString("yyyy-MM-dd"); }
	}

	public void InitDaily()
	{
		// Clears yesterday's completed state so the daily gift can be earned again, and tells the
		// rewards pane if one exists.
		if (PlayerPrefs.GetInt(DailyStatePrefsKey, 0) == 1 && PlayerPrefs.GetString(DailyDayPrefsKey, string.Empty) != Today)
		{
			PlayerPrefs.SetInt(DailyStatePrefsKey, 0);
			PlayerPrefs.Save();
			if (SocialRewardsPane.instance)
				SocialRewardsPane.instance.DailyReactivate();
		}
	}

	private void DailyGiftSent()
	{
		// InitDaily runs first, so a completion from an earlier day does not block today's reward;
		// later sends on the same day pay nothing.
		InitDaily();
		if (PlayerPrefs.GetInt(DailyStatePrefsKey, 0) == 1)
			return;

		PlayerPrefs.SetInt(DailyStatePrefsKey, 1);
		PlayerPrefs.SetString(DailyDayPrefsKey, Today);
		PlayerPrefs.Save();
		PlayerData.AddCurrency(CurrencyType.Cash, GetDailyCashAmount());
		if (SocialRewardsPane.instance)
			SocialRewardsPane.instance.DailyCompleted();
	}

	public void InitReturnData(GameObject parent, PlayerBoxRoller roller, bool isAsk)
	{
		// The true argument includes inactive boxes. Destroy takes effect at the end of the frame,
		// so the old boxes still exist while the new ones are spawned.
		foreach (ReturnFavorPlayerBox old in parent.GetComponentsInChildren<ReturnFavorPlayerBox>(true))
			Destroy(old.gameObject);

		List<string> ids = isAsk ? fbRequesterIds : fbDonorsIds;
		var rows = new Transform[ids.Count];
		for (int i = 0; i < ids.Count; i++)
		{
			ReturnFavorPlayerBox box = CreationHelper.SpawnLocal<ReturnFavorPlayerBox>(PlayerBoxPrefabPath, parent.transform);
			box.isRequester = isAsk;
			box.playerId = ids[i];
			box.Init();
			rows[i] = box.transform;
			// The box is created and initialized before the fetch, because the callbacks fill in
			// its name and picture later.
			FetchPlayer(box);
		}
		// The roller gets the rows in the same order as the id list.
		roller.SetRows(rows);
	}

	private static void FetchPlayer(ReturnFavorPlayerBox box)
	{
		Facebook.instance.graphRequest(box.playerId, HTTPVerb.GET, (error, result) =>
		{
			var player = result as Dictionary<string, object>;
			object name;
			// The box may have been destroyed before the response arrives; Unity's bool conversion
			// of a destroyed object is false, so such boxes are skipped.
			if (box && string.IsNullOrEmpty(error) && player != null && player.TryGetValue("name", out name))
				box.SetPlayerName((string)name);
		});
		Facebook.instance.fetchProfileImageForUserId(box.playerId, texture =>
		{
			if (box && texture)
				box.SetPlayerPicture(texture);
		}, 128, 128);
	}

	public void CreatePopupAskForKeyCode(string requestId, string userId)
	{
		// Requests already answered or already queued are ignored, so each request yields at most
		// one popup.
		if (!keyAsksAnswered.Contains(requestId) && !keyAsks.ContainsKey(requestId))
			keyAsks.Add(requestId, userId);
	}

	public void CheckAskPopups()
	{
		// Only the first pending ask is shown before returning. Answering it calls KeyAskAnswered,
		// which calls this method again for the next ask, so the popups appear one at a time.
		foreach (KeyValuePair<string, string> ask in keyAsks)
		{
			string requestId = ask.Key;
			string userId = ask.Value;
			Popup popup = PopupManager.GetCleanPopup();
			popup.Init();
			popup.SetLabel("social_key_ask_label");
			popup.SetBody("social_key_ask");
			popup.SetButtons(
				new PopupButtonParams(PopupButton.Variant.Grey, () => KeyAskAnswered(requestId, false), true, "popup_no_thanks"),
				new PopupButtonParams(PopupButton.Variant.Green, () => SendKey(requestId, userId), true, "social_key_send"));
			return;
		}
	}

	private void SendKey(string requestId, string userId)
	{
		// Counts as answered only when the completed URL contains the user id. Otherwise the ask
		// stays queued and the callback is cleared.
		keySent = url =>
		{
			keySent = null;
			if (url.Contains(userId))
				KeyAskAnswered(requestId, true);
		};
		ShowRequestDialog(KeyCodeData, "social_request_send_key", userId, false);
	}

	private void KeyAskAnswered(string requestId, bool keySentToFriend)
	{
		// The indexer throws if the request is no longer queued.
		string userId = keyAsks[requestId];
		keyAsks.Remove(requestId);
		keyAsksAnswered.Add(requestId);
		if (keySentToFriend)
		{
			// The user id is added with a '|' terminator to both exclusion lists, matching the
			// JoinIds format.
			PlayerPrefs.SetString(ExcludedSendKeyIdsPrefsKey, PlayerPrefs.GetString(ExcludedSendKeyIdsPrefsKey, string.Empty) + userId + "|");
			PlayerPrefs.SetString(ExcludedSendIdsPrefsKey, PlayerPrefs.GetString(ExcludedSendIdsPrefsKey, string.Empty) + userId + "|");
			PlayerPrefs.Save();
		}
		SocialMediaDeleter.DeleteRequest(requestId);
		// Shows the next queued ask, if any.
		CheckAskPopups();
	}

	public void UpdateSavedKeyCodes()
	{
		PlayerPrefs.SetString(ReceivedKeysPrefsKey, JoinIds(receivedKeys));
		PlayerPrefs.Save();
	}

	private void LoadSavedKeyCodes()
	{
		// Appends to the current list; Init calls this once, on the fresh instance.
		foreach (string id in PlayerPrefs.GetString(ReceivedKeysPrefsKey, string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			receivedKeys.Add(id);
	}
}
