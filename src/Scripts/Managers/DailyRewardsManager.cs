/*
 * Tracks a monthly cycle of daily login rewards, letting the player claim one reward per UTC day
 * from the set chosen for the current month. State lives in four fields that are persisted as JSON
 * through SaveManager: the set id, the day index, the last claim time and when the set started.
 * Refresh is the heartbeat: Init runs it through Load, regaining app focus runs it again, and it
 * re-arms itself, swapping in the next month's set once the monthly boundary passes. Claiming
 * moves currentDay forward, pays the reward by type and saves.
 */
using System;
using UnityEngine;
using MIVEFEN.LitJson;
using MIVEFEN.Localization;

public class DailyRewardsManager : MonoSingleton<DailyRewardsManager> {
    /// <summary>
    /// Persisted shape of the manager's state; the short JsonAlias keys are the names written into
    /// the saved JSON, so renaming them would orphan existing saves.
    /// </summary>
    private class DailySave {
        [JsonAlias("mss")] public DateTime monthlySetStartedDate;
        [JsonAlias("lrd")] public DateTime lastRedeemedDate;
        [JsonAlias("cd")] public int currentDay;
        [JsonAlias("cs")] public string currentSet;
    }
    private const string PrefsKey = "DailyR";
    private const int StartYear = 2018;
    private const int StartMonth = 2;
    public DateTime lastRedeemedDate;
    public int currentDay;
    public DateTime monthlySetStartedDate;
    public string currentSetId;
    public bool hasRedirectedThisSession;
    public string[] lastAwardedItemIds;
    /// <summary>
    /// Replaced by LoadCurrentRewards during Load, so this one-slot placeholder only matters before
    /// Init has run.
    /// </summary>
    public DailyReward[] currentRewards = new DailyReward[1];
    /// <summary>
    /// Offset past UTC midnight at which the daily claim unlocks: a claim at 17:30 makes the next
    /// one possible after 01:00 the following day.
    /// </summary>
    private TimeSpan timeToResetDaily = TimeSpan.FromHours(1);
    private TimeSpan timeToResetMonthly = TimeSpan.FromHours(1);  // start monthly spans at the next daily starting section
    private DateTime Now { get { return DateTime.UtcNow; } }

    //////////////////////////////////////////////////////////////////////////////////
    // Lifecycle and Reset Timing
    //////////////////////////////////////////////////////////////////////////////////
    protected override void Init() {
        // SetParent must run before Load, because Load ends in Refresh, which arms a timer on this
        // object.
        base.Init();
        SetParent(PersistentAnchor.Get());
        Load();
        // Refresh when the app gains focus again which will update reset statuses etc. 
        AppStateEventDispatcher.WillRegainFocus += Refresh;
    }

    /// <summary>
    /// Returns -1 if the player can claim right now, otherwise it returns the number of seconds until the next claim will happen.
    /// </summary>
    public int SecondsUntilNextClaim {
        get {
            // Computed up front because both branches below can fall back on the monthly boundary.
            int secondsUntilMonthlyReset = DateTimeUtils.GetSecondsBetweenDates(Now, GetNextMonthlyResetDate());
            if (AnyRewardLeft()) {
                // The daily wait is capped by the monthly one, because a new set starting at the
                // month boundary also starts at day 0.
                return CanClaimForToday() ? -1 : Mathf.Min(DateTimeUtils.GetSecondsBetweenDates(Now, GetNextDailyResetDate()), secondsUntilMonthlyReset);
            } else {
                return secondsUntilMonthlyReset;
            }
        }
    }

    private DailyRewardSet[] ContentSets {
        get { return GameData.instance.dailyRewardSets; }
    }

    public bool IsEnabled {
        get { return TutorialManager.Instance.StepIsDone(TutorialStep.BossRace); }
    }

    public bool ShouldRedirectToPane() {
        return IsEnabled && CanClaimForToday() && !hasRedirectedThisSession;

    }

    //////////////////////////////////////////////////////////////////////////////////
    // Public methods
    //////////////////////////////////////////////////////////////////////////////////
    public DailyReward GetCurrentReward() {
        // Returns null once every reward in the set has been claimed, and also while the set is
        // empty.
        return currentDay < currentRewards.Length ? currentRewards[currentDay] : null;
    }
    public void ClaimCurrentReward() {
        if (CanClaimForToday()) {
            // The reward is read before currentDay is advanced; swapping these lines would pay out
            // the next day's reward instead.
            DailyReward reward = currentRewards[currentDay];
            currentDay += 1;
            lastRedeemedDate = Now;
            GiveRewardToPlayer(reward);
            Save();
        } else {
            Util.LogWarningFormat("Trying to redeem a daily reward, but it's not available yet!");
        }
    }
    public bool CanClaimForToday() {
        var now = Now;
        // Needs both conditions. The next reset is always after lastRedeemedDate, so a second
        // claim within the same UTC day fails. An unset lastRedeemedDate gives a reset far in the
        // past, so a fresh player can claim at once.
        return now > (GetNextDailyResetDate()) && AnyRewardLeft();
    }
    public bool AnyRewardLeft() {
        return currentDay < currentRewards.Length;
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Private methods
    //////////////////////////////////////////////////////////////////////////////////
    private bool IsMonthlyResetPending() {
        return Now > GetNextMonthlyResetDate();
    }
    private void PerformMonthlyReset(bool force = false) {
        if (IsMonthlyResetPending() || force) {
            // Starting the next set puts currentDay back to 0 and restarts the monthly clock from
            // Now.
            LoadNextRewardSet();
        }
    }
    private void LoadCurrentRewards() {
        if (!string.IsNullOrEmpty(currentSetId)) {
            // If currentSetId matches no entry in ContentSets, the lookup throws; during Load that
            // exception is caught and sends the manager to ResetState.
            currentRewards = ContentSets.Find(s => s.id == currentSetId).dailyRewards;
        } else {
            currentRewards = new DailyReward[0];
        }
    }
    private void LoadNextRewardSet() {
        currentSetId = GetSetIdForCurrentMonth();
        currentDay = 0;
        monthlySetStartedDate = Now;
        LoadCurrentRewards();
        Save();
    }
    private DateTime GetNextDailyResetDate() {
        // Strips the time of day, then adds one day plus the offset. Claiming at 23:59 therefore
        // unlocks the next claim 61 minutes later, not 24 hours later.
        return (lastRedeemedDate - lastRedeemedDate.TimeOfDay).AddDays(1).Add(timeToResetDaily);
    }
    private DateTime GetNextMonthlyResetDate() {
        // Example: a set started on the 15th at 10:00 gives midnight on the 15th of the next
        // month. The line below moves that back 14 days to the 1st, and the offset makes the
        // boundary 01:00 on that 1st.
        DateTime date = (monthlySetStartedDate - monthlySetStartedDate.TimeOfDay).AddMonths(1);
        // Go to the first of the next month
        date = date.AddDays(-date.Day + 1);
        return date.Add(timeToResetMonthly);
    }
    private string GetSetIdForCurrentMonth() {
        DailyRewardSet[] rewardSets = ContentSets;

        if (!rewardSets.IsNullOrEmpty()) {
            DateTime now = Now;
            // Months elapsed since the StartYear/StartMonth origin, clamped to 0 so a clock set
            // earlier than that still picks the first set.
            int monthDiff = Mathf.Max((now.Year - StartYear) * 12 + now.Month - StartMonth, 0);
            // Cycles through the sets. With 3 sets, a monthDiff of 4 picks index 1, the same set
            // as a monthDiff of 1.
            int monthIndex = monthDiff % rewardSets.Length;
            return rewardSets[monthIndex].id;
        } else {
            // A null id makes LoadCurrentRewards fall back to an empty array, so AnyRewardLeft is
            // false and nothing can be claimed.
            return null;
        }
    }

    private void Refresh() {
        if (IsMonthlyResetPending()) {
            PerformMonthlyReset();
        }
        int seconds = SecondsUntilNextClaim;
        // A -1 from SecondsUntilNextClaim means a claim is already open, so the next wake-up is
        // aimed at the monthly boundary instead. The +1 lands just past the boundary so the strict
        // > comparisons hold when Refresh runs again.
        this.Reinvoke(Refresh, (seconds >= 0 ? seconds : DateTimeUtils.GetSecondsBetweenDates(Now, GetNextMonthlyResetDate())) + 1);
    }

    private void ResetState() {
        LoadNextRewardSet();
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Giving rewards on redeem
    //////////////////////////////////////////////////////////////////////////////////
    private void GiveRewardToPlayer(DailyReward dailyReward) {
        // Every branch sets lastAwardedItemIds, either to the inventory ids handed out or to null
        // for rewards that are not single inventory items.
        switch (dailyReward.type) {
            case DailyRewardType.CurrencyCash: AwardCurrency(CurrencyType.Cash, dailyReward.amount); break;
            case DailyRewardType.CurrencyPremium: AwardCurrency(CurrencyType.Premium, dailyReward.amount); break;
            case DailyRewardType.CurrencyVersus: AwardCurrency(CurrencyType.Versus, dailyReward.amount); break;
            case DailyRewardType.SubPart: AwardRandomSubPart(dailyReward.id, dailyReward.amount); break;
            case DailyRewardType.Blueprint: AwardRandomBlueprint(dailyReward.amount); break;
            case DailyRewardType.Lootbox: AwardLootbox(dailyReward.id); break;
            case DailyRewardType.Car: AwardCar(dailyReward.id); break;
        }
    }
    private void AwardCurrency(CurrencyType currencyType, int quantity) {
        PlayerData.AddCurrency(currencyType, quantity);
        lastAwardedItemIds = null;
    }
    private void AwardRandomSubPart(string rarityString, int quantity) {
        // For sub-part rewards, the reward's id string holds the rarity, and amount is how many
        // parts are rolled.
        SubPartRarity rarity = SubPartHelper.ParseRarity(rarityString);    // Could be cached
        int tier = RaceManager.Instance.ClampedUnlockedTier;
        lastAwardedItemIds = new string[quantity];

        for (int i = 0; i < quantity; i++) {
            SubPartType type = SubPartHelper.validTypes.GetRandom();                          // Could be cached
            CarManager carManager = CarManager.Instance;
            // The part type is rolled again on each pass. If no sub-part matches this tier, rarity
            // and type, nothing is given and that slot of lastAwardedItemIds stays null.
            SubPart subPart = carManager.subParts.Find(p => p.tier == tier && p.rarity == rarity && p.type == type);

            if (subPart != null) {
                PlayerData.AddItem(subPart.invId, 1);
                lastAwardedItemIds[i] = subPart.invId;
            } else {
                lastAwardedItemIds[i] = null;
            }
        }
    }
    private void AwardRandomBlueprint(int quantity) {
        int tier = RaceManager.Instance.ClampedUnlockedTier;
        var carManager = CarManager.Instance;
        // Only cars at the player's clamped unlocked tier that have a blueprint price are
        // candidates.
        CarData[] carsMatchingTier = carManager.GetCars(c => c.tier == tier && c.HasBlueprintPrice(), true);

        if (carsMatchingTier.Length > 0) {
            lastAwardedItemIds = new string[quantity];
            for(int i = 0; i < quantity; i++) {
                // Each blueprint picks a car independently, so the same blueprint can be given
                // more than once.
                var car = carsMatchingTier.GetRandom();
                BlueprintData blueprint = carManager.GetBlueprintData(b => b.carId == car.id);
                PlayerData.AddItem(blueprint.invId, 1);
                lastAwardedItemIds[i] = blueprint.invId;
            }
        } else {
            lastAwardedItemIds = null;
        }        
    }
    private void AwardLootbox(string id) {
        LootboxManager.Instance.AwardLootboxAndPlayAnimation(id);
        lastAwardedItemIds = null;
    }
    private void AwardCar(string id) {
        var carManager = CarManager.Instance;
        // A car the player already owns is not bought again, so the reward gives nothing in that
        // case.
        if (!carManager.IsCarOwned(id)) {
            carManager.BuyCar(id, true);
        }
        lastAwardedItemIds = null;
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Load and save, notifications
    //////////////////////////////////////////////////////////////////////////////////
    private void Save() {
        // Only the four persisted fields are written; lastAwardedItemIds and
        // hasRedirectedThisSession last for the session only.
        DailySave save = new DailySave();
        save.currentDay = currentDay;
        save.currentSet = currentSetId;
        save.lastRedeemedDate = lastRedeemedDate;
        save.monthlySetStartedDate = monthlySetStartedDate;
        var saveMan = SaveManager.Instance;
        saveMan.SetString(PrefsKey, JsonMapper.ToJson(save));
    }
    public void Load() {
        string jsonString = SaveManager.Instance.GetString(PrefsKey);

        if (!string.IsNullOrEmpty(jsonString)) {
            try {
                // Load state
                DailySave save = JsonMapper.ToObject<DailySave>(jsonString);
                currentDay = save.currentDay;
                currentSetId = save.currentSet;
                lastRedeemedDate = save.lastRedeemedDate;
                monthlySetStartedDate = save.monthlySetStartedDate;
                LoadCurrentRewards();
            } catch (Exception e) {
                Util.LogWarningFormat("Failed to load or parse save: " + jsonString + ", e: " + e.Message);
                // A corrupt save or a set id that is no longer in game data starts the current
                // month's set over at day 0.
                ResetState();
            }
        } else {
            ResetState();
        }

        // Runs on every path, so a set left over from an earlier month is replaced right after
        // loading.
        Refresh();
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Notifications
    //////////////////////////////////////////////////////////////////////////////////
    private void SetNotifications() {
        if (CanClaimForToday()) {
            // Uses local DateTime.Now, unlike the rest of the class. When a claim is open, the
            // player is reminded five minutes after leaving.
            SetNotification(DateTime.Now.AddMinutes(5)); // Set to 5 minutes if user leaves the app while he's eligible to get the reward
        } else {
            // Reset dates are computed in UTC and converted to local time here. When the set is
            // used up, the reminder waits for the next monthly set.
            SetNotification(AnyRewardLeft() ? GetNextDailyResetDate().ToLocalTime() : GetNextMonthlyResetDate().ToLocalTime());
        }
    }
    private void SetNotification(DateTime date) {
        Notifications.Instance.CreateNotification("daily_r",
            date,
            LocalizationManager.GetText("notif_dailylogin_title"),
            LocalizationManager.GetText("notif_dailylogin_message")
        );
    }

    void OnApplicationPause(bool paused) {
        // Pauses that Global marks as suppressed do not schedule a notification.
        if (Global.PauseEventSuppressed()) { return; }
        SetNotifications();
    }

    void OnApplicationQuit() {
        SetNotifications();
    }

    //////////////////////////////////////////////////////////////////////////////////
    // Public debug commands and debug drawing
    //////////////////////////////////////////////////////////////////////////////////
    public void DebugResetDailyCooldown() {
        // Moving the last claim back one day moves the next daily reset back one day too, which
        // normally puts it in the past and reopens the claim.
        lastRedeemedDate = lastRedeemedDate.AddDays(-1);
        Save();
        Refresh();
    }
    public void DebugResetRewards() {
        ResetState();
        Refresh();
    }

    public void DrawDebugGUI() {
        DateTime now = Now;
        GUIGrid.Box(10, 9, 2, 1, "Now\n" + now.ToString() + "\nClaimed\n" + lastRedeemedDate.ToString() + "\n");
        GUIGrid.Box(8 , 9, 2, 1, "Daily reset: \n" + GetNextDailyResetDate() + "\nMonthly reset: \n" + GetNextMonthlyResetDate());
    }
}
