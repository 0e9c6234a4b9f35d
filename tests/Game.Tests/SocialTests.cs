using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

// The Facebook stand-in has no friends: a friend's request is posted to the player's requests here.
public class SocialTests
{
    [Fact]
    public void FuelGiftKeptFromAnEarlierSession_IsUsedOnce_OnTheSocialScreen()
    {
        string save = PlayerSession.NewSaveFolder();
        // A first session that only quits creates the save, so the pref written next is on disk
        // before the second session loads it.
        PlayerSession.Run(save, "quit");
        SaveFile.SetPref(save, "FUEL_IDS", "200000000000777|");

        string output = PlayerSession.Run(save, "press MenuControl ShowSocialRewards", "wait 1", "show",
            "press SocialRewardsPane LoginToFb", "wait 1", "press SocialRewardsPane UseFuel", "wait 1", "show",
            "press SocialRewardsPane UseFuel", "wait 1", "show", "quit");

        // The text before the first show lands in shows[0], so shows[1] to shows[3] are the three
        // shows in order.
        string[] shows = output.Split("scene Menu");
        // Before login the kept gift already lights the indicator. One use raises fuel from 10 to
        // 11 and clears it, and the second use changes nothing.
        Assert.Contains("Pane SocialRewardsPane: fuelIndicatorDisplay=1 |", shows[1]);
        Assert.Contains("fuelDisplay/countDisplay=10", shows[1]);
        Assert.Contains("Pane SocialRewardsPane: fuelIndicatorDisplay=0 |", shows[2]);
        Assert.Contains("fuelDisplay/countDisplay=11", shows[2]);
        Assert.Contains("fuelDisplay/countDisplay=11", shows[3]);
        // Both prefs end empty: the used gift's id is dropped and no request is left queued for
        // deletion.
        Assert.Equal("", SaveFile.Pref(save, "FUEL_IDS"));
        Assert.Equal("", SaveFile.Pref(save, "ReqsToDel"));
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void GiftsAFriendSentOnOneDay_CountOnce_AndTheExtraOneIsDeleted()
    {
        StartLoggedIn();
        // friend-1 sends fuel twice on the same day, so the second send is the extra gift.
        FriendSends("friend-1", "SEND|FUEL");
        FriendSends("friend-1", "SEND|FUEL");
        FriendSends("friend-2", "SEND|PB");

        // The check at 5 s deletes the extra gift, the one at 10 s counts the rest.
        Host.RunFrames(11 * 60, Player.FrameSeconds);

        // One fuel and one power boost are counted from two donors, and two of the three requests
        // remain because only the extra one was deleted.
        Assert.Equal(1, SocialMedia.instance.GetFuelCountInt());
        Assert.Equal(1, SocialMedia.instance.GetPowerBoostsCountInt());
        Assert.Equal(2, SocialMedia.instance.GetDonorsCount());
        Assert.Equal(2, RequestsLeft());
        Host.Reset();
    }

    [Fact]
    public void KeyAskAlreadyAnswered_IsDeleted_WithoutTakingAPowerBoostGift()
    {
        StartLoggedIn();
        // Listing friend-2 here marks its key ask as already answered.
        PlayerPrefs.SetString("EXCLUDED_SEND_KC_IDS", "friend-2|");
        FriendSends("friend-1", "SEND|PB");
        FriendSends("friend-2", "ASK|KC");

        Host.RunFrames(6 * 60, Player.FrameSeconds);

        // The power boost still counts, and it is the only request left once the ask is deleted.
        Assert.Equal(1, SocialMedia.instance.GetPowerBoostsCountInt());
        Assert.Equal(1, RequestsLeft());
        Host.Reset();
    }

    [Fact]
    public void OnlyTheFirstGiftSentOnADay_PaysTheDailyCash()
    {
        StartLoggedIn();
        int cash = PlayerData.Cash;
        var sentTo = new List<string>();
        Action<string> sent = url => sentTo.Add(url);
        // Every url passed to itemWasSend is recorded until the handler is removed below.
        SocialMedia.itemWasSend += sent;

        SocialMedia.instance.CreateRequest(SocialMedia.RequestType.AskFor, SocialMedia.RewardType.Fuel, false, "friend-1");
        Host.RunFrames(2, Player.FrameSeconds);
        // Cash is read right after the ask, so the first assert shows that asking pays nothing.
        int cashAfterAsking = PlayerData.Cash;
        SocialMedia.instance.CreateRequest(SocialMedia.RequestType.Send, SocialMedia.RewardType.Fuel, false, "friend-1");
        Host.RunFrames(2, Player.FrameSeconds);
        SocialMedia.instance.CreateRequest(SocialMedia.RequestType.Send, SocialMedia.RewardType.PowerBoost, false, "friend-2");
        Host.RunFrames(2, Player.FrameSeconds);
        SocialMedia.itemWasSend -= sent;

        Assert.Equal(cash, cashAfterAsking);
        // Only the first send pays socialDailyCash. The ask raises no itemWasSend, so the two urls
        // are the two sends, and the second carries friend-2 as the URL-encoded "to[0]".
        Assert.Equal(cash + GameData.instance.socialDailyCash, PlayerData.Cash);
        Assert.Equal(2, sentTo.Count);
        Assert.Contains("to%5B0%5D=friend-2", sentTo[1]);
        Host.Reset();
    }

    /// <summary>
    /// Gives each test a new save folder as its persistent data path before the host is reset and
    /// the game data and social layer are set up. The two frames afterwards let the login go
    /// through.
    /// </summary>
    private static void StartLoggedIn()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", PlayerSession.NewSaveFolder());
        Host.Reset();
        GameData.Init();
        SocialMedia.Init();
        SocialMedia.LoginToFb();
        Host.RunFrames(2, Player.FrameSeconds);
    }

    /// <summary>
    /// data is a request type and a reward joined by "|", as in SEND|FUEL or ASK|KC; "from" carries
    /// the friend's id the way a received request does.
    /// </summary>
    private static void FriendSends(string friendId, string data)
    {
        new GraphRequest {
            owner = GraphRequest.Owner.User,
            actionType = GraphRequest.ActionType.Apprequests,
            httpType = GraphRequest.HTTPType.POST,
            parameters = new Dictionary<string, object> { { "data", data }, { "from", new Dictionary<string, object> { { "id", friendId } } } }
        }.Execute();
    }

    private static int RequestsLeft()
    {
        // Starting at -1 means the method returns -1 if the completion handler has not run within
        // the one frame below.
        int count = -1;
        new GraphRequest {
            owner = GraphRequest.Owner.User,
            actionType = GraphRequest.ActionType.Apprequests,
            httpType = GraphRequest.HTTPType.GET,
            completionHandler = (error, result) => count = ((List<object>)((Dictionary<string, object>)result)["data"]).Count
        }.Execute();
        Host.RunFrames(1, Player.FrameSeconds);
        return count;
    }
}
