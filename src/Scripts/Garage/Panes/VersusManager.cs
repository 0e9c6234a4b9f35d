using System;
using System.Collections;
using System.Collections.Generic;
using MIVEFEN.LitJson;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

// The versus mode: whether it is switched on (the killswitch the game fetches, else its saved or configured value),
// and in which tiers it is open: a tier's versus races open once the boss race its visibility data names is beaten.
// For each tier it keeps the car the player races versus with, the versus points (the versus coins won in versus
// races, sent to the tier's leaderboard) and the day's win streak, saved together; it finds the replays of other
// players to race (from the game server, else the game's own dummy replays), generates the race against one with the
// player's bet, and counts the race when it is over.
public class VersusManager : MonoSingleton<VersusManager>, IVersusAvatarFetcher
{
    private const string PrefsKey = "VS";
    private const string MockReplaysPath = "Versus/MockReplays";

    public bool modeEnabled;
    public bool previousWeekLeaderboardEnabled = true;
    public VersusAvatarKeeper avatarKeeper;
    public bool searchingForReplays;

    private VersusKillswitchFetcher killswitchFetcher;
    private SaveData save = new SaveData();
    private readonly List<VersusReplay> replays = new List<VersusReplay>();
    private readonly List<VersusReplay> usedReplays = new List<VersusReplay>();
    private string playerAvatarId;

    private class SaveData
    {
        public Dictionary<string, string> carIds = new Dictionary<string, string>();
        public Dictionary<string, int> points = new Dictionary<string, int>();
        public Dictionary<string, Streak> streaks = new Dictionary<string, Streak>();
    }

    // The wins in a row on one day; the last step won waits to be shown (and its reward paid) while pending.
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

    // Until the day's streaks end.
    public int DailyStreakRemainingSeconds
    {
        get
        {
            DateTime now = DateTimeStore.Now;
            return Mathf.CeilToInt((float)(now.Date.AddDays(1) - now).TotalSeconds);
        }
    }

    protected override void Init()
    {
        base.Init();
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

    // A killswitch still to download comes after the menu has shown: the menu is refreshed for it.
    private IEnumerator RefreshModeEnabled()
    {
        bool downloaded = killswitchFetcher.CanDownload();
        if (downloaded) {
            killswitchFetcher.DownloadKillswitch();
            while (!killswitchFetcher.IsReady)
                yield return null;
        }
        killswitchFetcher.UpdateValueIfNecessary();
        modeEnabled = killswitchFetcher.versusEnabled;
        if (downloaded && MenuControl.instance)
            MenuControl.instance.RefreshCurrentPane();
    }

    private void Load()
    {
        string json = SaveManager.Instance.GetString(PrefsKey);
        save = string.IsNullOrEmpty(json) ? new SaveData() : JsonMapper.ToObject<SaveData>(json);
    }

    private void Save()
    {
        SaveManager.Instance.SetString(PrefsKey, JsonMapper.ToJson(save));
    }

    public bool IsModeUnlocked(int tier)
    {
        VersusVisibilityData visibility = GetVisibility(tier);
        return visibility == null || RaceManager.Instance.GetTierData(tier).bossRaceGroup.CurrentTotalStep > visibility.reqRace;
    }

    // The boss race to beat to open versus races in the tier (none if the tier has no such condition).
    public BossRaceData GetRequiredBossRace(int tier)
    {
        VersusVisibilityData visibility = GetVisibility(tier);
        return visibility == null ? null : RaceManager.Instance.GetTierData(tier).bossRaceGroup.races[visibility.reqRace];
    }

    private VersusVisibilityData GetVisibility(int tier)
    {
        return Array.Find(GameData.instance.versusVisibility, v => v.tier == tier);
    }

    // The car the player races versus with in a tier: one of the player's cars of that tier.

    public string GetCarId(int tier)
    {
        string carId;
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
        return car != null && car.Data.tier == tier;
    }

    public CarParams GetCarParams(int tier)
    {
        return CarManager.Instance.GetPlayerCar(GetCarId(tier)).GetParams();
    }

    // Points

    private int GetVersusPoints(int tier)
    {
        int points;
        save.points.TryGetValue(tier.ToString(), out points);
        return points;
    }

    // The tier's points change (never below 0), and the tier's leaderboard on the game server hears of it.
    public void ChangeVersusPoints(int tier, int delta)
    {
        int points = Math.Max(0, GetVersusPoints(tier) + delta);
        delta = points - GetVersusPoints(tier);
        save.points[tier.ToString()] = points;
        Save();
        if (delta != 0 && PlayFabManager.Instance.IsLoggedIn)
            PlayFabManager.Instance.UpdateLeaderboardScore(tier, delta);
    }

    // Streaks

    public VersusStreakData GetStreakData(int tier)
    {
        return Array.Find(GameData.instance.versusStreaks, s => s.tier == tier);
    }

    public int GetStreakMax(int tier)
    {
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

    // The streak step whose reward is waiting to be paid.
    public int GetPendingStreak(int tier)
    {
        return GetTodaysStreak(tier).step - 1;
    }

    public void MarkPendingStreakAsShown(int tier)
    {
        GetTodaysStreak(tier).pending = false;
        Save();
    }

    // The tier's streak of today (a streak of an earlier day is over).
    private Streak GetTodaysStreak(int tier)
    {
        long today = DateTimeStore.Now.Date.Ticks;
        Streak streak;
        if (!save.streaks.TryGetValue(tier.ToString(), out streak) || streak.day != today) {
            streak = new Streak { day = today };
            save.streaks[tier.ToString()] = streak;
        }
        return streak;
    }

    // Replays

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

    // Other players' replays for the player's car in the tier, drawn from the game server in two rating ranges around
    // the car's rating as the search data says; with none found, the game's dummy replays.
    public void SearchForReplays(int tier, Action finished)
    {
        int rating = GetCarParams(tier).Rating;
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
                SimCarReplay replay = string.IsNullOrEmpty(player.game) ? null : SimCarReplay.FromJson(player.game);
                if (replay != null && replay.carDescriptor != null && CarManager.Instance.GetCar(replay.carDescriptor.id) != null)
                    replays.Add(new VersusReplay { facebookId = player.facebookInfo != null ? player.facebookInfo.FacebookId : string.Empty, replay = replay });
            }
        }
        if (replays.Count == 0) {
            GetDummyReplays(tier, finished);
        } else if (finished != null) {
            finished();
        }
    }

    // The game's own replays of cars of the tier.
    public void GetDummyReplays(int tier, Action finished)
    {
        replays.Clear();
        MockReplaysHolder holder = Resources.Load<MockReplaysHolder>(MockReplaysPath);
        if (holder != null)
            replays.AddRange(holder.replays.FindAll(r => CarManager.Instance.GetCar(r.replay.carDescriptor.id).tier == tier));
        if (finished != null)
            finished();
    }

    // Betting and racing

    // The bet ranges for the player's car in the tier.
    public VersusBetData GetBetData(int tier)
    {
        int rating = GetCarParams(tier).Rating;
        return Array.Find(GameData.instance.versusBets, b => b.ratingRange.ContainsValue(rating));
    }

    // The race against the replay's car, driven by its recorded inputs, for the tier's versus rewards and the bet.
    public RaceData GenerateRaceData(int tier, VersusReplay versusReplay, int bet)
    {
        SimCarReplay replay = versusReplay.replay;
        VersusRaceRewardData rewards = Array.Find(GameData.instance.versusRaceRewards, r => r.tier == tier);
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
        race.opponent = new Opponent {
            rating = replay.rating,
            carParams = CarParams.FromDescriptor(replay.carDescriptor),
            name = replay.playerName,
            useReplay = true,
            replayInputFrames = replay.inputs
        };
        return race;
    }

    // A versus race is over: its versus coins (the bet aside) count as the tier's points, and a win moves the day's
    // streak on by a step, to be rewarded when the player next sees it; a loss ends the streak.
    private void RaceCompleted(RaceData raceData, bool won)
    {
        if (!(raceData is VersusRaceData) || Race.current == null || Race.current.raceData != raceData)
            return;

        Race race = Race.current;
        Reward earned = race.GetBaseReward() + race.GetIdealStartReward() + race.GetIdealShiftReward();
        int tier = raceData.Tier;
        Streak streak = GetTodaysStreak(tier);
        if (!won) {
            streak.step = 0;
            streak.pending = false;
        } else if (streak.step < GetStreakMax(tier)) {
            streak.step++;
            streak.pending = true;
        }
        ChangeVersusPoints(tier, earned.GetCurrency(CurrencyType.Versus));
    }

    // Leaderboards

    public VersusLeaderboardData GetLeaderboardData(int tier)
    {
        return Array.Find(GameData.instance.versusLeaderboards, l => l.tier == tier);
    }

    public void GetGlobalLeaderboardPlayers(int tier, Action<bool, List<VersusLeaderboardPlayer>> finished)
    {
        PlayFabManager.Instance.GetLeaderboard(tier, false, finished);
    }

    // This week's leaderboard, or last week's.
    public void GetResettableLeaderboardPlayers(int tier, bool current, Action<bool, List<VersusLeaderboardPlayer>> finished)
    {
        if (current)
            PlayFabManager.Instance.GetLeaderboard(tier, true, finished);
        else
            PlayFabManager.Instance.GetPreviousLeaderboard(tier, finished);
    }

    // The player's own Facebook picture, kept while the player is logged in so the versus screens showing the player
    // have it at once.
    public void RefreshPlayerAvatar()
    {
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
