/*
 * Drives the race map menu: it builds one MapTier per tier from RaceManager data, keeps a single
 * selected race item, and mirrors that choice into the RaceInfoBar and currentChosenRace. Every
 * tier switch goes through ShowTier, which either restores the race type raced last (kept in
 * static fields so it outlives this pane instance) or falls back to the fixed priority in
 * SelectFirstRace. Tier numbers are 1-based, while tiers[], the list and currentTierIndex are
 * 0-based, so index is always tier - 1. After the pane appears, ShowFinished runs at most one
 * follow-up: a new-tier demo roll, a daily redirect, a low-fuel ad offer or the rater.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MapPane : Pane
{
  public RaceInfoBar raceInfoBar;

  public MapItem.Type initialChosenType = MapItem.Type.RaceZone;

  /// <summary>
  /// Data of the last unlocked tier shown; a locked tier leaves it unchanged, so LoadRaceInfo and
  /// ZoneRankChosen keep reading the previous unlocked tier.
  /// </summary>
  RaceTier currentTierData;

  /// <summary>
  /// 0-based index into tiers[] and the list, set to tier - 1 by ShowTier.
  /// </summary>
  int currentTierIndex;

  Transform scroll;

  public MapTier[] tiers;
  public GameObject selectionObject;
  public ChosenRaceIndicator chosenRaceIndicator;
  public MapTierList list;
  public MapTierDisplay tierDisplay;

  public RaceData currentChosenRace;

  bool initialized;

  /// <summary>
  /// Set in RaceAction and cleared in TierChanged; while set, ShowTier tries to reselect the race
  /// type the player last raced.
  /// </summary>
  static MapItem.Type? lastChosenType;
  /// <summary>
  /// Last shown tier number; ShowLastTier prefers it over the player's car tier.
  /// </summary>
  static int? lastChosenTier;

  /// <summary>
  /// The highlighted item; a second tap on it in PlayerSelectedRace starts the race, and RaceAction
  /// reads its type.
  /// </summary>
  RaceMapItem lastSelectedRaceItem;

  /// <summary>
  /// 1-based tier whose unlock demo is still owed; set in Setup and cleared in SlowRollFinished.
  /// </summary>
  int? pendingDemoTier = null;


  protected override void WillShow ()
  {
    base.WillShow();

    // The first show builds the tier items and picks the start tier; later shows only refresh
    // state and return to the last tier.
    if (!initialized) {
      tierDisplay.Init();

      Setup();

      initialized = true;
    }
    else {
      Refresh();
      ShowLastTier();
    }

    raceInfoBar.Refresh();
    list.SnapToCurrentElement();
  }

  protected override void ShowFinished ()
  {
    base.ShowFinished();

    // Only the first matching branch runs, so a pending demo suppresses the daily, fuel and rater
    // prompts for this show.
    if (pendingDemoTier != null) {
      // pendingDemoTier is 1-based, so subtracting 1 gives the list index of the new tier, e.g.
      // pending tier 4 rolls to element 3.
      PlayNewTierDemo(pendingDemoTier.Value - 1);
    }
    else if (DailyRewardsManager.Instance.ShouldRedirectToPane()) {
      DailyRewardsManager.Instance.hasRedirectedThisSession = true;
      MenuControl.instance.ShowDailyRewards();
    }
    else if (DailyTasksManager.Instance.ShouldRedirectToPane()) {
      MenuControl.instance.ShowDailyTasks();
    }
    else if ((int) PlayerData.Fuel <= 4 && !GameSessionInfo.askedAboutLowFuel && MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.IsVideoReady()) {
      GameSessionInfo.askedAboutLowFuel = true;

      var popup = PopupManager.GetCleanCharPopup();
      popup.Init(null);
      popup.SetPic("agent");
      popup.SetLabel("popup_get_fuel");
      popup.SetBody("popup_watch_movie");
      // The grey button has no callback; only the orange one leads to WatchAdFromPopup.
      popup.SetButtons(
        new PopupButtonParams(PopupButton.Variant.Grey, null, true, "popup_no_thanks"),
        new PopupButtonParams(PopupButton.Variant.Orange, WatchAdFromPopup, true, "popup_ok")
      );
    }
    else if (MIVEFEN.Rater.Standard.StandardRaterBase<Rater>.Instance.CanShow("show_apprater_1") && !PopupManager.HasActivePopups())
    {
        // The rater is only shown when no other popup is open.
        MIVEFEN.Rater.Standard.StandardRaterBase<Rater>.Instance.Show("show_apprater_1");
    }
  }

  public void Setup ()
  {
    var tierDatas = RaceManager.Instance.GetTierDatas();
    // tiers must hold at least as many entries as GetTierDatas returns, since both are indexed by
    // i.
    for (int i = 0; i < tierDatas.Length; i++) {
      tiers[i].Init(this);
      tiers[i].CreateItems(tierDatas[i]);
    }

    list.Init();
    list.MoveToEnd();

    pendingDemoTier = RaceManager.Instance.GetLowestPendingDemoTier();

    // With a demo owed, the map starts one tier below it, e.g. pending tier 4 shows tier 3, and
    // the roll in ShowFinished then moves onto tier 4.
    if (pendingDemoTier != null) {
      ShowTier(pendingDemoTier.Value - 1);
    }
    else {
      ShowLastTier();
    }
  }

  public void ShowLastTier ()
  {
    // Before the tutorial is done and with no earlier choice, the map is pinned to tier 1;
    // otherwise it falls back to the tier of the player's current car.
    if (!TutorialManager.Instance.IsDone() && lastChosenTier == null) {
      lastChosenTier = 1;
    }

    ShowTier(lastChosenTier ?? CarManager.Instance.CurrentPlayerCarTier);
  }

  public void TierChanged (int tier)
  {
    // Clearing the remembered type makes ShowTier use SelectFirstRace for the new tier instead of
    // restoring the last race type.
    lastChosenType = null;

    ShowTier(tier);
  }

  public void ShowTier (int tier)
  {
    lastChosenTier = tier;
    raceInfoBar.currentTier = tier;

    currentTierIndex = tier - 1;

    // Only unlocked tiers load data and select a race; a locked tier shows the boss picture of
    // boss group tier - 1 and keeps the previous selection.
    if (tier <= RaceManager.Instance.UnlockedTier) {
      currentTierData = RaceManager.Instance.GetTierData(tier);

      if (lastChosenType != null) {
        SelectLastRace(currentTierData);
      }
      else {
        SelectFirstRace(currentTierData);
      }

      raceInfoBar.SetForUnlocked();
    }
    else {
      raceInfoBar.SetForLocked(tier, RaceManager.Instance.GetBossGroup(tier - 1).MainBossMapPicId);
    }

    tierDisplay.SetTier(tier);

    // The list is forced to the same 0-based index, e.g. tier 3 becomes element 2.
    list.ForceCurrentElementIndex(currentTierIndex);
  }

  public void ForceSelect(MapItem.Type mapItemType)
  {
     // Looks the item up in the tier at currentTierIndex, i.e. the tier last passed to ShowTier.
     SelectRace(tiers[currentTierIndex].GetRaceItem(mapItemType));
  }

  public void SelectLastRace (RaceTier raceTier)
  {
    // Each case restores the remembered type only if its group exists and CanRace() holds, with
    // daily races asking DailyManager instead of the tier; any failure falls back to
    // SelectFirstRace.
    switch (lastChosenType) {
      case MapItem.Type.RaceInfluence:
      if (raceTier.influenceRaceGroup != null && raceTier.influenceRaceGroup.CanRace()) {
        SelectRace(tiers[currentTierIndex].GetRaceItem(lastChosenType.Value));
      }
      else {
        SelectFirstRace(raceTier);
      }
      break;

      case MapItem.Type.RaceBoss:
      if (raceTier.bossRaceGroup != null && raceTier.bossRaceGroup.CanRace()) {
        SelectRace(tiers[currentTierIndex].GetRaceItem(lastChosenType.Value));
      }
      else {
        SelectFirstRace(raceTier);
      }
      break;

      case MapItem.Type.RaceZone:
      if (raceTier.zoneRaceGroup != null && raceTier.zoneRaceGroup.CanRace()) {
        SelectRace(tiers[currentTierIndex].GetRaceItem(lastChosenType.Value));
      }
      else {
        SelectFirstRace(raceTier);
      }
      break;

      case MapItem.Type.RaceModified:
      if (raceTier.modifiedGroup != null && raceTier.modifiedGroup.CanRace()) {
        SelectRace(tiers[currentTierIndex].GetRaceItem(lastChosenType.Value));
      }
      else {
        SelectFirstRace(raceTier);
      }
      break;

      case MapItem.Type.RaceDaily:
      if (DailyManager.Instance.CanRace()) {
        SelectRace(tiers[currentTierIndex].GetRaceItem(lastChosenType.Value));
      }
      else {
        SelectFirstRace(raceTier);
      }
      break;

      case MapItem.Type.RaceLimited:
      if (raceTier.limitedRaceGroup != null && raceTier.limitedRaceGroup.CanRace()) {
        SelectRace(tiers[currentTierIndex].GetRaceItem(lastChosenType.Value));
      }
      else {
        SelectFirstRace(raceTier);
      }
      break;

      case MapItem.Type.RaceMaster:
      if (raceTier.masterRaceGroup != null && raceTier.masterRaceGroup.CanRace()) {
        SelectRace(tiers[currentTierIndex].GetRaceItem(lastChosenType.Value));
      }
      else {
        SelectFirstRace(raceTier);
      }
      break;

      default:
      SelectFirstRace(raceTier);
      break;
    }
  }

  public void SelectFirstRace (RaceTier raceTier)
  {
    // Priority order: master (only once UnlockedTier is above 5), boss, influence, daily, modified
    // and limited (each also needing its unlock), then zone; e.g. if the boss group can't race but
    // influence can, influence is selected.
    if (raceTier.masterRaceGroup != null && raceTier.masterRaceGroup.CanRace() &&
        RaceManager.Instance.UnlockedTier > 5) {
      SelectRace(tiers[currentTierIndex].GetRaceItem(MapItem.Type.RaceMaster));
    }
    else if (raceTier.bossRaceGroup != null && raceTier.bossRaceGroup.CanRace()) {
      SelectRace(tiers[currentTierIndex].GetRaceItem(MapItem.Type.RaceBoss));
    }
    else if (raceTier.influenceRaceGroup != null && raceTier.influenceRaceGroup.CanRace()) {
      SelectRace(tiers[currentTierIndex].GetRaceItem(MapItem.Type.RaceInfluence));
    }
    else if (DailyManager.Instance.CanRace()) {
      SelectRace(tiers[currentTierIndex].GetRaceItem(MapItem.Type.RaceDaily));
    }
    else if (raceTier.modifiedGroup != null && raceTier.modifiedGroup.CanRace() &&
        RaceManager.Instance.IsModifiedUnlocked()) {
      SelectRace(tiers[currentTierIndex].GetRaceItem(MapItem.Type.RaceModified));
    }
    else if (raceTier.limitedRaceGroup != null && raceTier.limitedRaceGroup.CanRace() &&
        RaceManager.Instance.IsLimitedUnlocked()) {
      SelectRace(tiers[currentTierIndex].GetRaceItem(MapItem.Type.RaceLimited));
    }
    else {
      // Zone is chosen without checking its group, so it is the selection whenever nothing above
      // can race.
      SelectRace(tiers[currentTierIndex].GetRaceItem(MapItem.Type.RaceZone));
    }
  }

  public void PlayerSelectedRace (RaceMapItem raceItem)
  {
    // A tap on the already selected item acts as confirmation: daily opens its pane, other types
    // start the race; a tap on any other item only moves the selection.
    if (lastSelectedRaceItem == raceItem) {
      if (raceItem.type == MapItem.Type.RaceDaily) {
        MenuControl.instance.ShowPane(PaneType.Daily, true);
      }
      else {
        RaceAction();
      }
    }
    else {
      SelectRace(raceItem);
    }
  }

  public void SelectRace (RaceMapItem raceItem)
  {
    // Unity's bool conversion of lastSelectedRaceItem is false for null or destroyed objects, so
    // the first selection skips turning off an old animation.
    if (lastSelectedRaceItem && lastSelectedRaceItem != raceItem) {
      lastSelectedRaceItem.ToggleAnim(false);
    }

    raceItem.ToggleAnim(true);
    chosenRaceIndicator.SetItem(raceItem.transform);

    if (!raceItem.IsActive()) {
      raceItem.SetActive(true);
    }

    // LoadRaceInfo reads currentTierData, so ShowTier must already have set it for this tier.
    LoadRaceInfo(raceItem.type);

    lastSelectedRaceItem = raceItem;
  }

  void LoadRaceInfo (MapItem.Type raceType)
  {
    // Each case points the info bar at one group and takes that group's current race as
    // currentChosenRace; a type without a case leaves both unchanged.
    switch (raceType) {
      case MapItem.Type.RaceInfluence:
      raceInfoBar.LoadRace(currentTierData.influenceRaceGroup);
      currentChosenRace = currentTierData.influenceRaceGroup.GetCurrentRace();
      break;

      case MapItem.Type.RaceBoss:
      raceInfoBar.LoadRace(currentTierData.bossRaceGroup);
      currentChosenRace = currentTierData.bossRaceGroup.GetCurrentRace();
      break;

      case MapItem.Type.RaceZone:
      raceInfoBar.LoadRace(currentTierData.zoneRaceGroup);
      currentChosenRace = currentTierData.zoneRaceGroup.GetCurrentRace();
      break;

      case MapItem.Type.RaceModified:
      raceInfoBar.LoadRace(currentTierData.modifiedGroup);
      currentChosenRace = currentTierData.modifiedGroup.GetCurrentRace();
      break;

      case MapItem.Type.RaceDaily:
      // The daily race comes from the tier's dailyRaceGroup, while its availability in
      // SelectLastRace and SelectFirstRace is decided by DailyManager.
      raceInfoBar.LoadRace(currentTierData.dailyRaceGroup);
      currentChosenRace = currentTierData.dailyRaceGroup.GetCurrentRace();
      break;

      case MapItem.Type.RaceLimited:
      raceInfoBar.LoadRace(currentTierData.limitedRaceGroup);
      currentChosenRace = currentTierData.limitedRaceGroup.GetCurrentRace();
      break;

      case MapItem.Type.RaceMaster:
      raceInfoBar.LoadRace(currentTierData.masterRaceGroup);
      currentChosenRace = currentTierData.masterRaceGroup.GetCurrentRace();
      break;
    }
  }

  public void ZoneRankChosen (ZoneRaceData.Rank rank)
  {
    // Changing the rank changes which race the zone group reports as current, so currentChosenRace
    // is re-read and the info bar refreshed.
    var zoneGroup = currentTierData.zoneRaceGroup;
    zoneGroup.SetRank(rank);
    currentChosenRace = zoneGroup.GetCurrentRace();
    raceInfoBar.Refresh();
  }

  public override void Refresh ()
  {
    base.Refresh();

    raceInfoBar.Refresh();

    foreach (var tier in tiers) {
      tier.Refresh();
    }

    SetupDailyRefresh();
  }

  void SetupDailyRefresh ()
  {
    // While the daily cooldown runs, Refresh is rescheduled for when it ends, e.g. 90 seconds left
    // schedules it in 90 seconds; at zero or less any pending call is cancelled.
    var timeLeft = DailyManager.Instance.CooldownSeconds;

    if (timeLeft <= 0) {
      this.CancelInvoke(Refresh);
    }
    else {
      this.Reinvoke(Refresh, timeLeft);
    }
  }

  public void PlayNewTierDemo (int tier)
  {
    // Input stays suppressed for the whole roll; SlowRollFinished lifts it again.
    MenuControl.InputSuppressed = true;

    list.SlowRoll(tier, 5f);
  }

  public void SlowRollFinished ()
  {
    MenuControl.InputSuppressed = false;

    // The demo is recorded for currentTierIndex + 1, the tier current when the roll ends, and
    // pendingDemoTier is cleared so later shows don't roll again.
    RaceManager.Instance.ShownDemoForTier(currentTierIndex + 1);
    pendingDemoTier = null;

    var popup = PopupManager.GetCleanCharPopup();
    // Both the popup's Init callback and its OK button lead to InformAboutNewModes.
    popup.Init(InformAboutNewModes);
    popup.SetPic(RaceManager.Instance.GetBossGroup(currentTierIndex).MainBossMapPicId);
    popup.SetLabel("popup_boss_hello_label");
    // The body key is built from the 1-based tier, e.g. index 2 gives tier3_boss_hello.
    popup.SetBody("tier" + (currentTierIndex + 1) + "_boss_hello");
    popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Orange, InformAboutNewModes, true, "popup_ok"));
  }

  void InformAboutNewModes ()
  {
    CharacterPopup popup = null;

    // Only tiers 2 and 3 get a follow-up: tier 2 announces limited races, tier 3 modified ones;
    // other tiers show nothing more.
    switch (currentTierIndex + 1) {
      case 3:
      popup = PopupManager.GetCleanCharPopup();
      popup.Init(null);
      popup.SetPic("agent");
      popup.SetLabel("popup_boss_hello_label");
      popup.SetBody("popup_unlocked_modified");
      popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Orange, null, true, "popup_ok"));
      break;

      case 2:
      popup = PopupManager.GetCleanCharPopup();
      popup.Init(null);
      popup.SetPic("agent");
      popup.SetLabel("popup_boss_hello_label");
      popup.SetBody("popup_unlocked_limited");
      popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Orange, null, true, "popup_ok"));
      break;
    }
  }

  void WatchAdFromPopup ()
  {
    // Connection is checked before video readiness, so an offline player gets the no-network popup
    // rather than the no-video one.
    if (Connectivity.IsInternetConnected()) {
      if (MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.IsVideoReady()) {
        MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.TryShowRewardedVideo();
      }
      else {
        PopupManager.CreateNoVideoPopup();
      }
    }
    else {
      PopupManager.CreateNoNetPopup();
    }
  }

  public void RaceAction ()
  {
    // Needs a prior SelectRace, since lastSelectedRaceItem is read directly.
    if (lastSelectedRaceItem.type == MapItem.Type.RaceDaily) {
      MenuControl.instance.ShowPane(PaneType.Daily, true);
    }
    else {
      // Remembering the type lets ShowTier reselect this race kind when the map is shown again
      // after the race.
      lastChosenType = lastSelectedRaceItem.type;

      // Single-player racing is the fallback when multiplayer can't be used or GoRaceMultiplayer
      // returns false.
      if (!MultiplayerController.CanUseMultiplayer() || !MultiplayerController.GoRaceMultiplayer(currentChosenRace)) {
        MenuControl.instance.GoRace(currentChosenRace);
      }

      // First-session analytics record which tutorial race was started; each race step and its
      // explained step share one event.
      if (GameSessionInfo.IsFirst()) {
        switch (TutorialManager.Instance.Step) {
          case TutorialStep.ZoneRace:
          case TutorialStep.ZoneRaceExplained:
            Analytics.AddPendingEvent("1st_session_street", new Dictionary<string, object> { { "gorace_street", 1 } });
            break;

          case TutorialStep.InfluenceRace:
          case TutorialStep.InfluenceRaceExplained:
            Analytics.AddPendingEvent("1st_session_ranking", new Dictionary<string, object> { { "gorace_ranking", 1 } });
            break;

          case TutorialStep.BossRace:
          case TutorialStep.BossRaceExplained:
            Analytics.AddPendingEvent("1st_session_boss", new Dictionary<string, object> { { "gorace_boss", 1 } });
            break;
        }
      }
    }
  }

  void OnEnable()
  {
    // Subscribed while enabled and removed in OnDisable, so a disabled pane gets no authentication
    // callbacks; each success refreshes the map.
    Prime31.GooglePlayServicesEventListener.authenticationSucceeded += PlayerAuthenticatedAnd;
  }

  void OnDisable()
  {
    Prime31.GooglePlayServicesEventListener.authenticationSucceeded -= PlayerAuthenticatedAnd;
  }

  private void PlayerAuthenticatedAnd(string param)
  {
    Refresh();
  }
}
