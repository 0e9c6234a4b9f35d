/*
 * Wraps the PlayFab plugin for this game: login, Facebook data, leaderboards, replays, opponent
 * lists and purchase validation. Login uses the custom ID stored in PlayerData. If that fails and
 * no ID is stored, a new account is created and its ID is saved for later logins. IsLoggingIn
 * tracks an attempt from its start to its success or its final failure. The plugin's result and
 * Error wrappers are turned into plain callbacks, and most failures are reported as null or as an
 * empty list, not as an error.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class PlayFabManager : MonoSingleton<PlayFabManager>
{
    /// <summary>
    /// Set when an attempt starts. It is cleared by LoginSuccess, by CustomIDLoginFail when an ID
    /// is stored, and by CreateAccountFail; LoginSilently without a stored ID never sets it.
    /// </summary>
    public bool IsLoggingIn { get; private set; }

    /// <summary>
    /// Reads false both while the Facebook-data query has not answered and when it found nothing.
    /// </summary>
    public bool HasFBDataSaved
    {
        get { return doesPlayerHaveFBDataSaved.HasValue && doesPlayerHaveFBDataSaved.Value; }
    }

    public string SavedFBId
    {
        get { return savedFBId; }
    }

    /// <summary>
    /// A null value means unknown. It is set by GetFacebookDataSuccess or by a successful
    /// UpdateFacebookData.
    /// </summary>
    bool? doesPlayerHaveFBDataSaved;
    string savedFBId;
    string facebookToken = string.Empty;

    string playfabTitleId = "4E37";
    /// <summary>
    /// Parents the manager under the persistent anchor and initialises authentication before any
    /// login call is made.
    /// </summary>
    protected override void Init()
    {
        PlayFabPluginSettings.LogEnable = true;
        PlayFabPluginSettings.ServerLogEnable = true;

        SetParent(PersistentAnchor.Get());

        PlayFabAuthentication.Init(playfabTitleId);
    }

    string GetAccountId()
    {
        var accountId = PlayerData.PlayfabCustomId;
        return accountId;
    }

    /// <summary>
    /// Does nothing without a stored ID. This is the only login path that then asks the server for
    /// saved Facebook data.
    /// </summary>
    public void LoginSilently()
    {
        var accountId = GetAccountId();
        if (!string.IsNullOrEmpty(accountId))
        {
            IsLoggingIn = true;
            PlayFabAuthentication.LoginWithCustomData(new CustomIDLoginData() { customID = accountId }, new EmptyResult(() => { LoginSuccess(true); }), new Error(CustomIDLoginFail));
        }
    }

    /// <summary>
    /// Uses the stored ID when there is one; otherwise LoginWithCustomID is used, and a failure
    /// there leads to account creation.
    /// </summary>
    public void Login()
    {
        var accountId = GetAccountId();
        IsLoggingIn = true;
        if (!string.IsNullOrEmpty(accountId))
            PlayFabAuthentication.LoginWithCustomData(new CustomIDLoginData() { customID = accountId }, new EmptyResult(() => { LoginSuccess(false); }), new Error(CustomIDLoginFail));
        else
            PlayFabAuthentication.LoginWithCustomID(new EmptyResult(() => { LoginSuccess(false); }), new Error(CustomIDLoginFail));
    }

    void LoginSuccess(bool checkIfPlayerHasFBData)
    {
        IsLoggingIn = false;

        // The multiplayer state is restored before the optional Facebook query so that query runs
        // against it.
        PlayFabMultiplayer_v1.Restore();

        if (checkIfPlayerHasFBData)
        {
            PlayFabMultiplayer_v1.GetFacebookData(new UserFacebookInfoResult(GetFacebookDataSuccess), new Error(GetFacebookDataFail));
        }
    }

    void FacebookLoginFail(ErrorType errorType, string msg)
    {
        IsLoggingIn = false;
    }

    /// <summary>
    /// Example: on a first launch there is no stored ID, so a failed login creates an account
    /// instead of ending the attempt. With a stored ID the failure simply ends the attempt.
    /// </summary>
    void CustomIDLoginFail(ErrorType errorType, string msg)
    {
        if (!string.IsNullOrEmpty(GetAccountId()))
        {
            IsLoggingIn = false;
            return;
        }
        PlayFabAuthentication.CreateAccount(new StringResult(CreateAccountSuccess), new Error(CreateAccountFail));
    }

    /// <summary>
    /// LoginSuccess runs before the new ID is stored. The returned text becomes the custom ID that
    /// later logins read through GetAccountId.
    /// </summary>
    void CreateAccountSuccess(string text)
    {
        LoginSuccess(false);
        PlayerData.SetPlayfabCustomId(text);
    }

    void CreateAccountFail(ErrorType errorType, string msg)
    {
        IsLoggingIn = false;
    }

    public bool IsLoggedIn { get { return PlayFabAuthentication.LoggedIn; } }

    void GetFacebookDataSuccess(UserFacebookInfo info)
    {
        // A successful reply with no info sets the flag to false rather than leaving it unknown.
        doesPlayerHaveFBDataSaved = !(info == null);

        if (info != null)
        {
            savedFBId = info.FacebookId;
        }
    }

    void GetFacebookDataFail(ErrorType errorType, string msg)
    {
    }

    /// <summary>
    /// Sends an empty permission list together with the stored token.
    /// </summary>
    public void LinkFacebook()
    {
        List<string> permissions = new List<string>();

        PlayFabAuthentication.LinkFacebook(facebookToken, permissions, new EmptyResult(LinkFacebookSuccess), LinkFacebookFail);
    }

    /// <summary>
    /// Only AccountAlreadyLinked with user data is acted on; other errors are ignored. Because
    /// switchAccounts is true, the player is logged back in with the custom ID.
    /// </summary>
    void LinkFacebookFail(ErrorType errorType, string msg, FacebookUserData? user)
    {
        if (errorType == ErrorType.AccountAlreadyLinked && user != null)
        {
            var switchAccounts = true;

            if (switchAccounts)
            {
                Login();
            }
            else
            {
                var permissions = new List<string>();
                PlayFabAuthentication.OverrideFacebook(facebookToken, permissions, new EmptyResult(OverrideFacebookSuccess), new Error(OverrideFacebookFail));
            }
        }
    }

    void LinkFacebookSuccess()
    {
    }

    void OverrideFacebookSuccess()
    {
    }

    /// <summary>
    /// A LogOut error triggers a fresh login; any other failure is ignored.
    /// </summary>
    void OverrideFacebookFail(ErrorType errorType, string msg)
    {
        if (errorType == ErrorType.LogOut)
        {
            Login();
        }
    }

    /// <summary>
    /// When a session already exists at start, a receipt stored by an earlier purchase is sent
    /// again for validation.
    /// </summary>
    void Start()
    {
        if (PlayFabAuthentication.LoggedIn)
        {
            PlayFabPurchase.ResendPurchase();
        }
    }

    /// <summary>
    /// Returns Complete in every case. When the player is logged out, nothing is validated and no
    /// receipt is stored for a later resend.
    /// </summary>
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (PlayFabAuthentication.LoggedIn)
        {
            PlayFabPurchase.ProcessPurchase(args, ValidatePurchaseSuccess, ValidatePurchaseFail);
        }
        return PurchaseProcessingResult.Complete;
    }

    void ValidatePurchaseSuccess(ValidateGooglePlayPurchaseResult obj)
    {
    }

    void ValidatePurchaseFail(ErrorType errorType, string msg)
    {
    }

    /// <summary>
    /// On success the flag and ID are recorded before SuccessCallback runs; a failure only calls
    /// FailureCallback.
    /// </summary>
    public void UpdateFacebookData(string id, string name, System.Action SuccessCallback, System.Action FailureCallback)
    {
        PlayFabMultiplayer_v1.UpdateFacebookData(id, name, new EmptyResult(() => { UpdateFacebookDataSuccess(id, SuccessCallback); }), new Error((ErrorType err, string msg) => { UpdateFacebookDataFailure(err, msg, FailureCallback); }));
    }

    void UpdateFacebookDataSuccess(string fbId, System.Action callback)
    {
        doesPlayerHaveFBDataSaved = true;
        savedFBId = fbId;
        if (callback != null)
            callback();
    }

    void UpdateFacebookDataFailure(ErrorType errorType, string msg, System.Action callback)
    {
        if (callback != null)
            callback();
    }

    public void UpdateLeaderboardScore(int tier, int value)
    {
        PlayFabMultiplayer_v1.UpdateScore(value, tier);
    }

    /// <summary>
    /// Replays longer than 9999 characters are dropped without sending and without any callback.
    /// </summary>
    public void UpdateReplay(int rating, string serializedReplay)
    {
        if (serializedReplay.Length > 9999)
        {
            return;
        }
        PlayFabMultiplayer_v1.UpdatePower(rating, serializedReplay);
    }

    /// <summary>
    /// The callback gets null on failure, so callers must treat null as a failed fetch.
    /// </summary>
    public void GetReplay(string playfabId, System.Action<string> FinishedCallback)
    {
        PlayFabMultiplayer_v1.GetGame(playfabId, new StringResult((string str) => { ReplayReceived(str, FinishedCallback); }), new Error((ErrorType err, string msg) => { ReplayReceiveFailed(err, msg, FinishedCallback); }));
    }

    void ReplayReceived(string serializedReplay, System.Action<string> FinishedCallback)
    {
        if (FinishedCallback != null)
            FinishedCallback(serializedReplay);
    }

    void ReplayReceiveFailed(ErrorType errorType, string msg, System.Action<string> FinishedCallback)
    {
        if (FinishedCallback != null)
            FinishedCallback(null);
    }

    /// <summary>
    /// Each IntRange is unpacked into its min and max and sent with its own count, so two bands of
    /// players are requested at once.
    /// </summary>
    public void GetPlayers(IntRange firstRange, int firstCount, IntRange secondRange, int secondCount, System.Action<List<PlayerGameData>> FinishedCallback)
    {
        PlayFabMultiplayer_v1.GetPlayers(firstRange.min, firstRange.max, firstCount, secondRange.min, secondRange.max, secondCount, new PlayerGameDataListResult((List<PlayerGameData> players) => { PlayersReceived(players, FinishedCallback); }), new Error((ErrorType err, string msg) => { PlayersReceiveFailed(err, msg, FinishedCallback); }));
    }

    void PlayersReceived(List<PlayerGameData> playerList, System.Action<List<PlayerGameData>> FinishedCallback)
    {
        if (FinishedCallback != null)
            FinishedCallback(playerList);
    }

    void PlayersReceiveFailed(ErrorType errorType, string msg, System.Action<List<PlayerGameData>> FinishedCallback)
    {
        if (FinishedCallback != null)
            FinishedCallback(null);
    }

    /// <summary>
    /// The bool tells success from failure; on failure the list is empty rather than null.
    /// </summary>
    public void GetLeaderboard(int tier, bool resettable, Action<bool, List<VersusLeaderboardPlayer>> FinishedCallback)
    {
        PlayFabMultiplayer_v1.GetLeaderboad(tier, resettable, new PlayerLeaderboardDataListResult((List<PlayerLeaderboardData> players) => { GetLeaderboardSuccess(players, (List<VersusLeaderboardPlayer> p) => { FinishedCallback(true, p); }); }), new Error((ErrorType err, string msg) => { GetLeaderboardFail(err, msg, (List<VersusLeaderboardPlayer> p) => { FinishedCallback(false, p); }); }));
    }


    public void GetPreviousLeaderboard(int tier, Action<bool, List<VersusLeaderboardPlayer>> FinishedCallback)
    {
        PlayFabMultiplayer_v1.GetPreviousLeaderboad(tier, new PlayerLeaderboardDataListResult((List<PlayerLeaderboardData> players) => { GetLeaderboardSuccess(players, (List<VersusLeaderboardPlayer> p) => { FinishedCallback(true, p); }); }), new Error((ErrorType err, string msg) => { GetLeaderboardFail(err, msg, (List<VersusLeaderboardPlayer> p) => { FinishedCallback(false, p); }); }));
    }

    /// <summary>
    /// Example: an entry without Facebook info becomes name "Player" with an empty Facebook ID, and
    /// it is marked local when its PlayFab ID equals the signed-in one.
    /// </summary>
    void GetLeaderboardSuccess(List<PlayerLeaderboardData> playerList, Action<List<VersusLeaderboardPlayer>> FinishedCallback)
    {
        var versusPlayers = new List<VersusLeaderboardPlayer>();
        foreach (var player in playerList)
        {
            var vPlayer = new VersusLeaderboardPlayer();

            vPlayer.pos = player.position;

            var fInfo = player.playerData.facebookInfo;
            if (fInfo != null)
            {
                vPlayer.facebookId = player.playerData.facebookInfo.FacebookId;
                vPlayer.name = player.playerData.facebookInfo.FullName;
            }
            else
            {
                vPlayer.facebookId = string.Empty;
                vPlayer.name = "Player";
            }

            vPlayer.id = player.playerData.playfabId;
            vPlayer.isLocal = player.playerData.playfabId == PlayFabAuthentication.PlayFabId;
            vPlayer.points = player.score;

            versusPlayers.Add(vPlayer);
        }

        if (FinishedCallback != null)
            FinishedCallback(versusPlayers);
    }

    void GetLeaderboardFail(ErrorType errorType, string msg, Action<List<VersusLeaderboardPlayer>> FinishedCallback)
    {
        if (FinishedCallback != null)
            FinishedCallback(new List<VersusLeaderboardPlayer>());
    }

    /// <summary>
    /// For example, ErrorType.PlayFab with the message "timeout" gives "PlayFab =&gt; timeout".
    /// </summary>
    string ErrorToString(ErrorType err, string msg)
    {
        return err + " => " + msg;
    }
}
