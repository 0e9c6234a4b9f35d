/*
 * Runs the versus screen for one tier. It picks a car for that tier and makes sure Facebook,
 * PlayFab and the Facebook-data update have all succeeded. It then asks VersusManager for replays,
 * or for dummy replays when a real search can't run, and lists them. Choosing a replay opens the
 * bet window, and finishing a bet starts the race. WillShow either shows the Facebook connect
 * window or starts LoginForVersus, which ends in a forced replay fetch and a Refresh. Refresh
 * schedules itself again, and losing the network or resuming the app cancels a bet that is still
 * open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Menu.PlayerInfo;

public class VersusPane : Pane {
    [SerializeField] private GameObject replayGroup;
    [SerializeField] private GameObject replaysLoadingGroup;

    [SerializeField] private GameObject replayItemPrefab;
    [SerializeField] private List<VersusReplayItem> replayItems;
    [SerializeField] private HorizontalScrollList replayItemList;
    [SerializeField] private GameObject replayListGroup;
    [SerializeField] private GameObject noReplayGroup;

    [SerializeField] private GameObject noCarOverlay;
    [SerializeField] private StringLabel noCarLabel;
    [SerializeField] private GameObject noNetOverlay;

    /// <summary>
    /// Copy of VersusManager.foundReplays, rebuilt on every RefreshReplays that isn't loading; its
    /// order matches replayItems index by index.
    /// </summary>
    private List<VersusReplay> replays;
    // subset of replays
    private List<VersusReplay> availableReplays;
    /// <summary>
    /// Set by ReplayChosen and read by ShowBetChoosing and BettingFinished, so it must be assigned
    /// before either of those runs.
    /// </summary>
    private VersusReplay chosenReplay;

    [SerializeField] private GameObject mainGroup;
    [SerializeField] private VersusBetWindow betChooseGroup;
    [SerializeField] private VersusLeaderboardWindow leaderboardGroup;

    [SerializeField] private TextMesh versusPointsDisplay;
    [SerializeField] private VersusStreakDisplay streakDisplay;

    [SerializeField] private Window loadingWindow;

    [SerializeField] private Window fbWindow;
    [SerializeField] private TMPStringLabel fbConnectLabel;

    /// <summary>
    /// False while the bet window is open and true once BettingFinished runs; AppWillResume and
    /// InternetStateChanged cancel only while it is false.
    /// </summary>
    private bool bettingFinished;
    /// <summary>
    /// Every VersusManager and CarManager query in this pane is keyed by this tier.
    /// </summary>
    public int tier = 1;

    /// <summary>
    /// True only when Facebook user info is current; LoginForVersus runs the PlayFab step only if
    /// this is true.
    /// </summary>
    private bool fbProperlyLoggedIn;
    /// <summary>
    /// True while UpdateFacebookData is pending; FbDataUpdateFinished records a result only while
    /// it is set, so whichever of callback or timeout comes first decides the outcome.
    /// </summary>
    private bool fbDataUpdating;
    private bool fbDataUpdatedSuccessfully;

    public override void Init() {
        base.Init();

        // Both sub-windows start hidden so the pane opens on the main group.
        betChooseGroup.SetActive(false);
        leaderboardGroup.SetActive(false);
        streakDisplay.Init();
        replayItemList.Init();
    }

    /// <summary>
    /// True only between WillShow and WillHide, so a scheduled Refresh that fires later can't push
    /// this tier's car onto the shared InfoBar.
    /// </summary>
    private bool canUpdateBarCar;
    protected override void WillShow()
    {
        base.WillShow();

        canUpdateBarCar = true;
        ShowMain();

        // With no stored car for the tier, SetDefaultCar picks one; if the player owns none of
        // this tier, the stored id stays empty.
        if (!VersusManager.Instance.HasCarForTier(tier))
        {
            SetDefaultCar();
        }

        // Forced, so a real search runs even when the manager still holds replays; when a search
        // is impossible, GetNewReplays may fall back to dummy replays.
        GetNewReplays(force: true);
        Refresh();

        // No Facebook session shows the connect window; a valid session with PlayFab logged out or
        // Facebook data unconfirmed starts the login coroutine; otherwise nothing more is needed.
        if (!SocialMedia.instance.IsFbSessionValid())
        {
            fbWindow.Show();
            var connectVsText = "connect_vs".Localize();
            if (!PlayerData.ReceivedRewardForFacebook)
            {
                // Adds the premium-currency icon tag and the login reward amount while that reward
                // is still unclaimed.
                connectVsText += MenuSprites.Instance.GetCurrencyTextTag(CurrencyType.Premium, 0) + " " + GameData.instance.facebookLoginReward;
            }
            fbConnectLabel.SetText(connectVsText);
        }
        else if (!PlayFabManager.Instance.IsLoggedIn || !IsFBDataConditionSatisfied())
        {
            StartCoroutine(LoginForVersus());
        }
    }

    private void GetNewReplays(bool force = false)
    {
        // A real search needs every CanSearchForReplays check plus either an empty cache or force.
        // Otherwise dummy replays are requested when there is no car or the device is online.
        // Offline with a car, neither call is made.
        if (CanSearchForReplays() && (!VersusManager.Instance.HasReplays() || force)) {
            VersusManager.Instance.SearchForReplays(tier, NewReplaysReceived);
        } else if (GetPlayerCar() == null || Connectivity.IsInternetConnected()) {
            // in the case of a player who has not selected a car, or on initialization of this pane, have them see
            // something while login is in process
            VersusManager.Instance.GetDummyReplays(tier, NewReplaysReceived);
        }
    }

    private bool CanSearchForReplays()
    {
        // All five conditions must hold: Facebook session, PlayFab login, confirmed Facebook data,
        // a car for the tier, and a connection.
        return SocialMedia.instance.IsFbSessionValid() && 
               PlayFabManager.Instance.IsLoggedIn &&
               IsFBDataConditionSatisfied() && 
               GetPlayerCar() != null &&
               Connectivity.IsInternetConnected();
    }

    private void NewReplaysReceived()
    {
        // Callback for both real and dummy searches; a full Refresh redraws the list from the
        // manager's results.
        Refresh();
    }

    /// <summary>
    /// When closing players garage with a car not meant for versus, set their replays car to something that is. 
    /// </summary>
    private void SetDefaultCar()
    {
        PlayerCar current = CarManager.Instance.CurrentPlayerCar;
        // Prefers the garage's current car when its tier matches; otherwise it takes the first
        // owned car of the tier, and with none it changes nothing.
        if (current != null && current.Data.tier == tier)
        {
            SetPlayerCar(current);
        }
        else
        {
            PlayerCar[] playerCarsByTier = CarManager.Instance.GetPlayerCarsByTier(tier);
            if (playerCarsByTier.Length > 0)
            {
                SetPlayerCar(playerCarsByTier[0]);
            }
        }
    }

    protected override void WillHide()
    {
        base.WillHide();
        
        // Cleared before ResetCar so the InfoBar goes back to the garage's current car and stays
        // there.
        canUpdateBarCar = false;
        InfoBar.instance.ResetCar();

        // Drops the manager's replays; the next WillShow requests a new set.
        VersusManager.Instance.ClearReplays();
    }

    public override void WillDestroy()
    {
        base.WillDestroy();
        VersusManager.Instance.ClearReplays();
    }

    public override void Refresh()
    {
        base.Refresh();

        // Redraws car, points, streak and replay list; the bet and leaderboard windows are
        // refreshed only while active.
        RefreshCar();
        RefreshVersusPoints();
        RefreshStreak();

        RefreshReplays();

        if (betChooseGroup.IsActive()) {
            betChooseGroup.Refresh();
        }

        if (leaderboardGroup.IsActive())
        {
            leaderboardGroup.Refresh();
        }

        // Calls Refresh again through MonoBehExtensions.Reinvoke after the manager's remaining
        // daily-streak seconds, so the pane redraws when that period ends.
        MonoBehExtensions.Reinvoke(this, Refresh, VersusManager.Instance.DailyStreakRemainingSeconds);
    }

    private void RefreshCar()
    {
        if (!canUpdateBarCar)
        {
            return;
        }
        PlayerCar playerCar = GetPlayerCar();
        if (playerCar != null)
        {
            InfoBar.instance.SetPlayerCar(playerCar);
        }
        else
        {
            InfoBar.instance.ResetCar();
        }
    }

    private void RefreshVersusPoints()
    {
    }

    private void RefreshStreak()
    {
        streakDisplay.RefreshForTier(tier);
        
        // A pending streak is animated, paid and then marked shown. For example, with 5 rewards
        // and pending index 2, it animates to 2 of maximum index 4 and adds rewards[2] cash.
        if (VersusManager.Instance.HasPendingStreak(tier))
        {
            int streakIndex = VersusManager.Instance.GetPendingStreak(tier);
            VersusStreakData streakData = VersusManager.Instance.GetStreakData(tier);
            
            streakDisplay.AnimateForNext(tier, streakIndex, streakData.rewards.Length - 1);
            PlayerData.AddCurrency(CurrencyType.Cash, streakData.rewards[streakIndex]);

            VersusManager.Instance.MarkPendingStreakAsShown(tier);
        }
    }

    private void RefreshReplays()
    {
        bool online = Connectivity.IsInternetConnected();
        // Offline shows only the no-net overlay; the no-car overlay needs a connection and a
        // missing car for the tier.
        noNetOverlay.SetActive(!online);
        noCarOverlay.SetActive(online && GetPlayerCar() == null);
        if (noCarOverlay.activeSelf)
        {
            // The no-car label is filled with the tier number.
            noCarLabel.RefreshWithParams(new string[]{tier.ToString()});
        }

        // The loading group and the replay group are shown exclusively, based on whether the
        // manager is still searching.
        bool isLoadingReplaysRightNow = VersusManager.Instance.searchingForReplays;
        replaysLoadingGroup.SetActive(isLoadingReplaysRightNow);
        replayGroup.SetActive(!isLoadingReplaysRightNow);

        if (!isLoadingReplaysRightNow)
        {            
            replaysLoadingGroup.SetActive(false);
            replayGroup.SetActive(true);
            replays = new List<VersusReplay>(VersusManager.Instance.foundReplays);
            availableReplays = new List<VersusReplay>(replays);
            // Available replays are the found ones minus the manager's disabled replays; disabled
            // ones still get an item but are flagged as unavailable.
            availableReplays.RemoveRange(VersusManager.Instance.disabledReplays);
            
            RefreshReplayItems();

            // The empty state depends on all found replays, so a list where every replay is
            // disabled still shows its items.
            bool hasReplays = replays.Count > 0;
            noReplayGroup.SetActive(!hasReplays);
            replayListGroup.SetActive(hasReplays);
        }
    }

    private void RefreshReplayItems()
    {
        // resize list of items as needed
        if (replays.Count > replayItems.Count)
        {
            // Creates only the missing items and never destroys any; the scroll bounds are
            // refitted only after the pool grows.
            for (int i = replayItems.Count; i < replays.Count; i++)
            {
                CreateReplayItem();
            }
            replayItemList.FitBoundsToLength();
        }
        
        // replace reused replay items with new ones
        for (int i = 0; i < replays.Count; i++)
        {
            VersusReplay replay = replays[i];
            // The second argument tells the item whether this replay is in availableReplays.
            replayItems[i].Set(replay, availableReplays.Contains(replay));
        }

        for (int i = replays.Count; i < replayItems.Count; i++)
        {
            // Surplus pooled items are deactivated instead of removed, ready for a later, longer
            // list.
            replayItems[i].SetActive(false);
        }
    }
    
    private VersusReplayItem CreateReplayItem() {
        // Spawns at the origin, wires the item to this pane and the scroll list, and appends it,
        // so pool index and list order match.
        var go = CreationHelper.Spawn<VersusReplayItem>(replayItemPrefab, Vector3.zero);

        go.Setup(this, replayItemList);
        replayItemList.AddElement(go.transform);
        
        replayItems.Add(go);
        
        return go;
    }

    private void ShowMain()
    {
        // ShowMain, ShowLeaderboards and ShowBetChoosing switch between the three exclusive views.
        mainGroup.SetActive(true);
        betChooseGroup.SetActive(false);
        leaderboardGroup.Hide();
    }

    private void ShowLeaderboards()
    {
        mainGroup.SetActive(false);
        betChooseGroup.SetActive(false);
        leaderboardGroup.Show(tier);
    }

    private void ShowBetChoosing() {
        // Reset first so a resume or disconnect during betting can still cancel it.
        bettingFinished = false;
        
        VersusBetData betData = VersusManager.Instance.GetBetData(tier);
        // With no bet data for the tier nothing opens, and the main view stays visible.
        if (betData != null) {
            // The car's rating and the replay's rating together set the AI's bet range.
            int carRank = VersusManager.Instance.GetCarParams(tier).Rating;

            // setting active first so if blur is enabled, the current main menu group is the one that gets blurred
            mainGroup.SetActive(false);
            betChooseGroup.SetActive(true);
            betChooseGroup.Set(chosenReplay, 
                               betData.betRange, betData.GetAIBetRange(carRank, chosenReplay.replay.rating),
                               betData.buttonDelta, betData.maxBetChangeCount, betData.allowedChange);
            
            // Refresh runs after activation, so its IsActive branch also refreshes the newly set
            // bet window.
            Refresh();
        }
    }

    public void ReplayChosen(VersusReplay replay)
    {
        chosenReplay = replay;
        // Marked used before betting opens, so a cancelled bet still counts; BettingCancelled then
        // forces a new search.
        VersusManager.Instance.MarkReplayUsed(chosenReplay);
        ShowBetChoosing();
    }

    public void BettingFinished(int finalBetValue)
    {
        bettingFinished = true;
        
        // Race data is built from tier, chosen replay and bet; GetPlayerCar() must not be null
        // here.
        var race = VersusManager.Instance.GenerateRaceData(tier, chosenReplay, finalBetValue);

        MenuControl.instance.GoRace(race, GetPlayerCar().GetParams());
    }
    
    /// <summary>
    /// Cancel the betting window and refresh.
    /// </summary>
    public void BettingCancelled()
    {
        ShowMain();
        GetNewReplays(force: true);
        Refresh();
    }

    public void GettingLeaderboardPlayersFailed() {
        ShowMain();
        PopupManager.CreateNoNetPopup();
    }

    public override bool CanHide()
    {
        // The pane can't hide while any sub-window or the loading window is open; PrepareToHide
        // closes them first.
        return base.CanHide()
               && !betChooseGroup.IsActive()
               && !leaderboardGroup.IsActive()
               && !loadingWindow.IsActive()
               && !fbWindow.IsActive();
    }

    public override void PrepareToHide()
    {
        // "hiding" by dismissing sub-screens
        base.PrepareToHide();

        if (betChooseGroup.IsActive()) {
            betChooseGroup.CancelBetting(VersusBetWindow.BetCancelReason.Other);
        }

        if (leaderboardGroup.IsActive())
        {
            ShowMain();
        }
        
        // Dismissing the Facebook window also navigates back out of the pane.
        if (fbWindow.IsActive()) {
            fbWindow.SetActive(false);
            MenuControl.instance.GoBack();
        }
    }

    private void GoToGarage() {
        // Limits the garage to this tier and hands it this pane's getter and setter, so a garage
        // pick writes the per-tier car id in VersusManager.
        MenuControl.instance.garagePane.SetAllowedTiers(new [] {tier});
        MenuControl.instance.garagePane.SetCurrentCarOverrides(GetPlayerCar, SetPlayerCar);
        MenuControl.instance.ShowPane(PaneType.Garage);
    }

    private PlayerCar GetPlayerCar() {
        // Looks up the car by the id VersusManager keeps for this tier.
        return CarManager.Instance.GetPlayerCar(VersusManager.Instance.GetCarId(tier));
    }

    private void SetPlayerCar(PlayerCar playerCar) {
        // playerCar must not be null.
        VersusManager.Instance.SetCarId(tier, playerCar.carId);
    }

    /// <summary>
    /// Shows loading, runs the Facebook step when the session or user info isn't current, and runs
    /// PlayFab only after Facebook succeeds. It then hides loading and calls AllLoginsFinished
    /// whether or not the logins worked.
    /// </summary>
    private IEnumerator LoginForVersus() {
        loadingWindow.SetActive(true);

        // Facebook login is needed as the basis for social comparison & replays
        if (!SocialMedia.instance.IsFbSessionValid() || !SocialMedia.instance.isFBUserInfoCurrent) {
            yield return StartCoroutine(LoginToFacebook());
        } else {
            fbProperlyLoggedIn = true;
        }

        // always refresh FB data to make sure it's up to date, and because the cheapest way and most secure way to check
        // the Playfab login state is to send the user's Fb access token to Playfab to retrieve a PlayfabID... 
        if (fbProperlyLoggedIn) {
            yield return StartCoroutine(LoginToPlayfab());
        }

        loadingWindow.SetActive(false);

        AllLoginsFinished();
    }

    private IEnumerator LoginToFacebook() {
        // FB Login initiate
        fbWindow.SetActive(false);
        if (!SocialMedia.instance.IsFbSessionValid()) {
            SocialMedia.LoginToFb();
            // Polls once per frame until the Facebook login call ends, whatever its result.
            while (SocialMedia.instance.isFbLoggingIn) {
                yield return null;
            }
        }

        // FB Data update
        if (SocialMedia.instance.IsFbSessionValid() && !SocialMedia.instance.isFBUserInfoCurrent) {
            // refresh user info with whatever is available
            if (!SocialMedia.instance.isRefreshingFBUserInfo) {
                SocialMedia.instance.RefreshFBUserInfo(null);
            }

            while (SocialMedia.instance.isRefreshingFBUserInfo) {
                yield return null;
            }
        }

        // Success means the Facebook user info is current, not just that a session exists.
        fbProperlyLoggedIn = SocialMedia.instance.isFBUserInfoCurrent;

        if (!fbProperlyLoggedIn) {
            CreateLoginFailurePopup();
        }
    }

    private IEnumerator LoginToPlayfab() {
        if (!PlayFabManager.Instance.IsLoggedIn) {
            // Reuses a PlayFab login that is already in progress rather than starting another.
            if (!PlayFabManager.Instance.IsLoggingIn) {
                PlayFabManager.Instance.Login();
            }

            while (PlayFabManager.Instance.IsLoggingIn) {
                yield return null;
            }
        }

        if (!PlayFabManager.Instance.IsLoggedIn) {
            CreateLoginFailurePopup();
        } else {
            fbDataUpdating = true;
            PlayFabManager.Instance.UpdateFacebookData(
                SocialMedia.instance.fbId, SocialMedia.instance.fbName,
                () => FbDataUpdateFinished(true),
                () => FbDataUpdateFinished(false));
            // The avatar refresh is fired straight away without waiting for the data update.
            VersusManager.Instance.RefreshPlayerAvatar();

            // With Facebook data saved earlier, IsFBDataConditionSatisfied already holds, so the
            // coroutine returns without waiting.
            if (PlayFabManager.Instance.HasFBDataSaved) yield break; // don't even bother waiting for a response if we've already saved in the past

            // give PlayFab calls a shorter timeout
            float timeout = 5f;
            // The timeout falls by each frame's delta time; at 60 fps, 5 seconds is roughly 300
            // frames.
            while (fbDataUpdating && timeout >= 0) {
            	timeout -= Time.deltaTime;
                yield return null;
            }

            bool timedOut = timeout < 0;
            if (timedOut) {
                // Records failure on timeout; because this clears fbDataUpdating, a callback that
                // arrives later is ignored.
                FbDataUpdateFinished(false);
            }

            if (!fbDataUpdatedSuccessfully) {
                CreateLoginFailurePopup();
            }
        }
    }

    private bool IsFBDataConditionSatisfied()
    {
        // Confirmed Facebook data means either this session's update succeeded or PlayFab already
        // holds saved data.
        return fbDataUpdatedSuccessfully || PlayFabManager.Instance.HasFBDataSaved;
    }

    private void FbDataUpdateFinished(bool success) {
        // Only the first result counts; later calls change nothing.
        if (fbDataUpdating) {
            fbDataUpdating = false;
            fbDataUpdatedSuccessfully = success;
        }
    }

    private void AllLoginsFinished()
    {
        GetNewReplays(force: true);
        Refresh();
    }

    private void CreateLoginFailurePopup()
    {
        // The popup's close action takes the player back out of this pane.
        PopupManager.CreateNoNetPopup(() => MenuControl.instance.GoBack());
    }

    private void OnEnable() {
        // Subscriptions are paired with OnDisable, so a disabled pane receives no events.
        AppStateEventDispatcher.WillResume += AppWillResume;
        Connectivity.networkStateChange += InternetStateChanged;
    }

    private void OnDisable() {
        AppStateEventDispatcher.WillResume -= AppWillResume;
        Connectivity.networkStateChange -= InternetStateChanged;
    }
    
    /// <summary>
    /// Little hack when PopupManager bypasses Menu - if previous state was Versus while betting, cancel betting in case they're finished but player can't see...
    /// </summary>
    private void AppWillResume()
    {
        if (betChooseGroup.IsActive() && !bettingFinished)
        {
            // Uses the Timeout reason for a bet left open across a suspend.
            betChooseGroup.CancelBetting(VersusBetWindow.BetCancelReason.Timeout);
        }
    }

    private void InternetStateChanged(bool enabled)
    {
        // Going offline cancels an unfinished bet with ConnectionLost, and otherwise refreshes to
        // show the no-net overlay; coming back online forces a new search.
        if (!enabled)
        {
            if (betChooseGroup.IsActive() && !bettingFinished)
            {
                betChooseGroup.CancelBetting(VersusBetWindow.BetCancelReason.ConnectionLost);
            }
            else
            {
                Refresh();
            }
        }
        else
        {
            GetNewReplays(force: true);
            Refresh();
        }
    }

    private void LoginFBAction() {
        StartCoroutine(LoginForVersus());
    }

    private void ChooseCarAction() {
        // With a car it opens the garage for this tier; without one it opens the dealer for this
        // tier, not added to the stack.
        if (GetPlayerCar() != null) {
            GoToGarage();
        } else {
            MenuControl.instance.dealerPane.SetForSpecificTier(tier);
            MenuControl.instance.ShowPane(PaneType.CarShop, addToStack: false);
        }
    }

    private void ShowLeaderboardsAction() {
        ShowLeaderboards();
    }

    private void VersusPointsAddAction() {
        // Changes the tier's versus points by 10.
        VersusManager.Instance.ChangeVersusPoints(tier, 10);
        RefreshVersusPoints();
    }

    private void VersusPointsMinusAction() {
        VersusManager.Instance.ChangeVersusPoints(tier, -10);
        RefreshVersusPoints();
    }

    private void CancelFBLoginAction() {
        MenuControl.instance.GoBack();
    }

    private void RefreshReplayListAction()
    {
        GetNewReplays(force: true);
        Refresh();
    }

    private void DealerAction()
    {
        MenuControl.instance.dealerPane.SetForSpecificTier(tier);
        MenuControl.instance.ShowPane(PaneType.CarShop, addToStack: false);
    }

    private void UpgradesAction()
    {
        // Opens upgrades for this tier's car; GetPlayerCar() must not be null.
        MenuControl.instance.upgradePane.SetForcedCar(GetPlayerCar().carId);
        MenuControl.instance.ShowPane(PaneType.Upgrades, addToStack: true);
    }

    private void MechanicAction() {
        MenuControl.instance.mechanicPane.SetMode(MechanicPane.Mode.Race);
        MenuControl.instance.ShowPane(PaneType.Mechanic, addToStack: true);
    }
}
