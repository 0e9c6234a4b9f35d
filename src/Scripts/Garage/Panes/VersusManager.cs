/*
 * Singleton behind the versus mode. It sets modeEnabled from a killswitch fetch, and it stores
 * each tier's chosen car id, points and daily win streak as one JSON save. SearchForReplays picks
 * a search band by the chosen car's rating and asks PlayFab for players in two rating ranges. It
 * keeps replays whose car is known and falls back to mock replays from Resources when none remain.
 * GenerateRaceData turns a replay into a race, and the race-completed handler updates the streak
 * and the points, which also feed the PlayFab leaderboard. Init creates the helpers, starts the
 * enable check, loads the save and subscribes to race results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MIVEFEN.LitJson;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

public class VersusManager : MonoSingleton<VersusManager>, IVersusAvatarFetcher
{
    /// <summary>
    /// Save key under which the whole SaveData is stored as a single JSON string.
    /// </summary>
    private const string PrefsKey = "VS";
    /// <summary>
    /// Resources path of the MockReplaysHolder used as the fallback source of opponents.
    /// </summary>
    private const string MockReplaysPath = "Versus/MockReplays";

    public bool modeEnabled;
    public bool previousWeekLeaderboardEnabled = true;
    public VersusAvatarKeeper avatarKeeper;
    /// <summary>
    /// True from the PlayFab request in SearchForReplays until PlayersFound runs.
    /// </summary>
    public bool searchingForReplays;

    private VersusKillswitchFetcher killswitchFetcher;
    private SaveData save = new SaveData();
    /// <summary>
    /// The current opponent candidates; the next list holds those marked used, without duplicates,
    /// and ClearReplays empties both.
    /// </summary>
    private readonly List<VersusReplay> replays = new List<VersusReplay>();
    private readonly List<VersusReplay> usedReplays = new List<VersusReplay>();
    private string playerAvatarId;

    /// <summary>
    /// Every dictionary is keyed by the tier number as a string, so tier 2 uses key "2".
    /// </summary>
    private class SaveData
    {
        public Dictionary<string, string> carIds = new Dictionary<string, string>();
        public Dictionary<string, int> points = new Dictionary<string, int>();
        public Dictionary<string, Streak> streaks = new Dictionary<string, Streak>();
    }

    /// <summary>
    /// day holds the ticks of the local date the streak belongs to, step counts that day's wins,
    /// and pending flags a step not yet marked as shown.
    /// </summary>
    private class Streak
    {
        public long day;
        public int step;
        public bool pending;
    }

    public IEnumerable<VersusReplay> foundReplays
    {
        get { return replays; }
    }

    public IEnumerable<VersusReplay> disabledReplays
    {
        get { return usedReplays; }
    }

    public int DailyStreakRemainingSeconds
    {
        get
        {
            DateTime now = DateTimeStore.Now;
            // Seconds until the next local midnight, rounded up: at 23:59:30 this gives 30, and at
            // exactly midnight 86400.
            return Mathf.CeilToInt((float)(now.Date.AddDays(1) - now).TotalSeconds);
        }
    }

    protected override void Init()
    {
        base.Init();
        // Attaches under PersistentAnchor.Get(); both helper components are then added to this
        // same object.
        SetParent(PersistentAnchor.Get());
        avatarKeeper = gameObject.AddComponent<VersusAvatarKeeper>();
        killswitchFetcher = gameObject.AddComponent<VersusKillswitchFetcher>();
        StartCoroutine(RefreshModeEnabled());
        Load();
        RaceManager.RaceCompletedEvent += RaceCompleted;
    }

    private void OnDestroy()
    {
        RaceManager.RaceCompletedEvent -= RaceCompleted;
    }

    private IEnumerator RefreshModeEnabled()
    {
        // Waits for a killswitch download only when one can start; either way the fetcher's value
        // is then applied to modeEnabled.
        bool downloaded = killswitchFetcher.CanDownload();
        if (downloaded) {
            killswitchFetcher.DownloadKillswitch();
            while (!killswitchFetcher.IsReady)
                yield return null;
        }
        killswitchFetcher.UpdateValueIfNecessary();
        modeEnabled = killswitchFetcher.versusEnabled;
        // The open menu pane is redrawn only after a real download and only if a MenuControl
        // exists.
        if (downloaded && MenuControl.instance)
            MenuControl.instance.RefreshCurrentPane();
    }

    private void Load()
    {
        string json = SaveManager.Instance.GetString(PrefsKey);
        // A missing or empty save starts from empty dictionaries.
        save = string.IsNullOrEmpty(json) ? new SaveData() : JsonMapper.ToObject<SaveData>(json);
    }

    private void Save()
    {
        SaveManager.Instance.SetString(PrefsKey, JsonMapper.ToJson(save));
    }

    public bool IsModeUnlocked(int tier)
    {
        VersusVisibilityData visibility = GetVisibility(tier);
        // Tiers without a visibility entry are always unlocked; otherwise the boss group's total
        // step must exceed reqRace, so reqRace 3 needs step 4 or more.
        return visibility == null || RaceManager.Instance.GetTierData(tier).bossRaceGroup.CurrentTotalStep > visibility.reqRace;
    }

    public BossRaceData GetRequiredBossRace(int tier)
    {
        VersusVisibilityData visibility = GetVisibility(tier);
        // reqRace also serves as an index into the boss races; the result is null when the tier
        // has no visibility entry.
        return visibility == null ? null : RaceManager.Instance.GetTierData(tier).bossRaceGroup.races[visibility.reqRace];
    }

    private VersusVisibilityData GetVisibility(int tier)
    {
        return Array.Find(GameData.instance.versusVisibility, v => v.tier == tier);
    }

    public string GetCarId(int tier)
    {
        string carId;
        // Null for a tier with no saved car.
        return save.carIds.TryGetValue(tier.ToString(), out carId) ? carId : null;
    }

    public void SetCarId(int tier, string carId)
    {
        save.carIds[tier.ToString()] = carId;
        Save();
    }

    public bool HasCarForTier(int tier)
    {
        PlayerCar car = CarManager.Instance.GetPlayerCar(GetCarId(tier));
        // The saved car must still be owned and must be of this tier; a saved id of another tier's
        // car counts as no car.
        return car != null && car.Data.tier == tier;
    }

    public CarParams GetCarParams(int tier)
    {
        // Precondition: HasCarForTier(tier) holds, because the player car is used without a null
        // check.
        return CarManager.Instance.GetPlayerCar(GetCarId(tier)).GetParams();
    }

    private int GetVersusPoints(int tier)
    {
        int points;
        // A tier with no entry gives 0, because TryGetValue sets the out value to its default.
        save.points.TryGetValue(tier.ToString(), out points);
        return points;
    }

    public void ChangeVersusPoints(int tier, int delta)
    {
        // Points never go below 0, and delta becomes the change actually applied: with 5 points
        // and delta -8, points become 0 and the leaderboard gets -3.
        int points = Math.Max(0, GetVersusPoints(tier) + delta);
        delta = points - GetVersusPoints(tier);
        save.points[tier.ToString()] = points;
        Save();
        // The leaderboard changes only for a nonzero change while logged in to PlayFab; otherwise
        // only the local save changes.
        if (delta != 0 && PlayFabManager.Instance.IsLoggedIn)
            PlayFabManager.Instance.UpdateLeaderboardScore(tier, delta);
    }

    public VersusStreakData GetStreakData(int tier)
    {
        return Array.Find(GameData.instance.versusStreaks, s => s.tier == tier);
    }

    public int GetStreakMax(int tier)
    {
        // The streak cap is the number of rewards configured for the tier.
        return GetStreakData(tier).rewards.Length;
    }

    public int GetStreakStep(int tier)
    {
        return GetTodaysStreak(tier).step;
    }

    public bool HasPendingStreak(int tier)
    {
        return GetTodaysStreak(tier).pending;
    }

    public int GetPendingStreak(int tier)
    {
        // Index of the step just reached: after today's second win, step is 2 and this returns 1.
        return GetTodaysStreak(tier).step - 1;
    }

    public void MarkPendingStreakAsShown(int tier)
    {
        GetTodaysStreak(tier).pending = false;
        Save();
    }

    private Streak GetTodaysStreak(int tier)
    {
        long today = DateTimeStore.Now.Date.Ticks;
        Streak streak;
        // A streak from another day is replaced by a fresh one for today, so step and pending
        // reset each day; the replacement is written only at the next Save.
        if (!save.streaks.TryGetValue(tier.ToString(), out streak) || streak.day != today) {
            streak = new Streak { day = today };
            save.streaks[tier.ToString()] = streak;
        }
        return streak;
    }

    public bool HasReplays()
    {
        return replays.Count > 0;
    }

    public void ClearReplays()
    {
        replays.Clear();
        usedReplays.Clear();
    }

    public void MarkReplayUsed(VersusReplay replay)
    {
        if (!usedReplays.Contains(replay))
            usedReplays.Add(replay);
    }

    public void SearchForReplays(int tier, Action finished)
    {
        int rating = GetCarParams(tier).Rating;
        // Uses the first search band whose rating range contains the car's rating; with no
        // matching band, mock replays are used.
        VersusSearchData search = Array.Find(GameData.instance.versusSearches, s => s.ratingRange.ContainsValue(rating));
        if (search == null) {
            GetDummyReplays(tier, finished);
            return;
        }

        searchingForReplays = true;
        PlayFabManager.Instance.GetPlayers(
            new IntRange(rating + search.firstDrawRange.min, rating + search.firstDrawRange.max), search.firstDrawCount,
            new IntRange(rating + search.secondDrawRange.min, rating + search.secondDrawRange.max), search.secondDrawCount,
            players => PlayersFound(tier, players, finished));
    }

    private void PlayersFound(int tier, List<PlayerGameData> players, Action finished)
    {
        searchingForReplays = false;
        replays.Clear();
        if (players != null) {
            foreach (PlayerGameData player in players) {
                // Skips players with no game data, with a replay that does not parse or has no car
                // descriptor, or whose car id is unknown to CarManager.
                SimCarReplay replay = string.IsNullOrEmpty(player.game) ? null : SimCarReplay.FromJson(player.game);
                if (replay != null && replay.carDescriptor != null && CarManager.Instance.GetCar(replay.carDescriptor.id) != null)
                    replays.Add(new VersusReplay { facebookId = player.facebookInfo != null ? player.facebookInfo.FacebookId : string.Empty, replay = replay });
            }
        }
        // When nothing usable comes back, including a null player list, mock replays are loaded
        // instead and finished is called from there.
        if (replays.Count == 0) {
            GetDummyReplays(tier, finished);
        } else if (finished != null) {
            finished();
        }
    }

    public void GetDummyReplays(int tier, Action finished)
    {
        replays.Clear();
        MockReplaysHolder holder = Resources.Load<MockReplaysHolder>(MockReplaysPath);
        if (holder != null)
            replays.AddRange(holder.replays.FindAll(r => CarManager.Instance.GetCar(r.replay.carDescriptor.id).tier == tier));
        // finished is called even when the list ends up empty.
        if (finished != null)
            finished();
    }

    public VersusBetData GetBetData(int tier)
    {
        int rating = GetCarParams(tier).Rating;
        // Bet settings come from the first band containing the car's rating, or null if no band
        // matches.
        return Array.Find(GameData.instance.versusBets, b => b.ratingRange.ContainsValue(rating));
    }

    public RaceData GenerateRaceData(int tier, VersusReplay versusReplay, int bet)
    {
        SimCarReplay replay = versusReplay.replay;
        VersusRaceRewardData rewards = Array.Find(GameData.instance.versusRaceRewards, r => r.tier == tier);
        // Recomputes input times for the simulation timestep before the inputs are handed to the
        // opponent.
        replay.RefreshInputTimes(GameUtils.SimRaceTimestep);

        var race = new VersusRaceData();
        race.Tier = tier;
        race.distance = replay.raceDistance;
        race.replay = versusReplay;
        race.betValue = bet;
        race.winReward = Reward.WithCurrency(CurrencyType.Versus, rewards.versusForWin);
        race.loseReward = Reward.WithCurrency(CurrencyType.Versus, rewards.versusForLoss);
        race.idealStartCashBonus = rewards.versusForIdealStart;
        race.idealShiftCashBonus = rewards.versusForIdealShift;
        // The opponent uses the replay's recorded input frames, with its car rebuilt from the
        // replay's descriptor.
        race.opponent = new Opponent {
            rating = replay.rating,
            carParams = CarParams.FromDescriptor(replay.carDescriptor),
            name = replay.playerName,
            useReplay = true,
            replayInputFrames = replay.inputs
        };
        return race;
    }

    private void RaceCompleted(RaceData raceData, bool won)
    {
        // Handles only the versus race that is currently running; other races and stale race data
        // are ignored.
        if (!(raceData is VersusRaceData) || Race.current == null || Race.current.raceData != raceData)
            return;

        Race race = Race.current;
        // Points earned are the versus currency in the base, ideal start and ideal shift rewards
        // combined.
        Reward earned = race.GetBaseReward() + race.GetIdealStartReward() + race.GetIdealShiftReward();
        int tier = raceData.Tier;
        Streak streak = GetTodaysStreak(tier);
        // A loss resets today's streak. A win advances it and marks it pending until the step
        // reaches GetStreakMax, after which further wins leave it as is; with 3 rewards, wins take
        // the step to 1, 2, 3 and it stays at 3.
        if (!won) {
            streak.step = 0;
            streak.pending = false;
        } else if (streak.step < GetStreakMax(tier)) {
            streak.step++;
            streak.pending = true;
        }
        // ChangeVersusPoints saves, which also persists the streak change above.
        ChangeVersusPoints(tier, earned.GetCurrency(CurrencyType.Versus));
    }

    public VersusLeaderboardData GetLeaderboardData(int tier)
    {
        return Array.Find(GameData.instance.versusLeaderboards, l => l.tier == tier);
    }

    public void GetGlobalLeaderboardPlayers(int tier, Action<bool, List<VersusLeaderboardPlayer>> finished)
    {
        PlayFabManager.Instance.GetLeaderboard(tier, false, finished);
    }

    public void GetResettableLeaderboardPlayers(int tier, bool current, Action<bool, List<VersusLeaderboardPlayer>> finished)
    {
        // current picks the running resettable board; otherwise the previous one is fetched.
        if (current)
            PlayFabManager.Instance.GetLeaderboard(tier, true, finished);
        else
            PlayFabManager.Instance.GetPreviousLeaderboard(tier, finished);
    }

    public void RefreshPlayerAvatar()
    {
        // Releases the avatar held for the previous id, then takes the new id from the social
        // login; an empty id requests nothing.
        if (!string.IsNullOrEmpty(playerAvatarId))
            avatarKeeper.ReleaseAvatar(playerAvatarId, this);
        playerAvatarId = SocialMedia.instance.fbId;
        if (!string.IsNullOrEmpty(playerAvatarId))
            avatarKeeper.GetAvatar(playerAvatarId, this);
    }

    public void VersusAvatarReceived(string id, Texture2D tex)
    {
    }
}
