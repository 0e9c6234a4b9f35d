/*
 * Persists race progress in two keys. The first holds the highest unlocked tier plus each tier's
 * own save string, joined with '|'. The second holds the highest tier whose demo was shown. Init
 * runs Setup on every GameData tier before Load, so saved strings are applied over tiers that are
 * already set up. UnlockTier and ShownDemoForTier only ever raise their values. RaceCompleted
 * passes non-exempt races to their tier, saves, then raises the static RaceCompletedEvent.
 */
using System;
using System.Collections.Generic;

public class RaceManager : MonoSingleton<RaceManager>
{
    private const string PrefsKey = "RM";
    private const string DemoPrefsKey = "RMD";
    private const char SaveSeparator = '|';
    private const int LimitedUnlockTier = 2;
    private const int ModifiedUnlockTier = 3;

    private int unlockedTier = 1;

    private int shownDemoTier = 1;

    public bool debugUnlockRaces;

    public static event Action<RaceData, bool> RaceCompletedEvent;

    public int UnlockedTier
    {
        get { return unlockedTier; }
    }

    public int ClampedUnlockedTier
    {
        // Caps the unlocked tier at the number of defined tiers, e.g. 6 with five tiers gives 5.
        get { return Math.Min(unlockedTier, GameData.instance.tiers.Length); }
    }

    protected override void Init()
    {
        base.Init();
        SetParent(PersistentAnchor.Get());
        foreach (RaceTier tier in GameData.instance.tiers)
            tier.Setup(tier.Tier);
        Load();
    }

    public void Load()
    {
        string shownDemo = SaveManager.Instance.GetString(DemoPrefsKey);
        // A missing demo value means tier 1; int.Parse throws on non-numeric text.
        shownDemoTier = string.IsNullOrEmpty(shownDemo) ? 1 : int.Parse(shownDemo);

        string saved = SaveManager.Instance.GetString(PrefsKey);
        // Without saved progress, unlockedTier keeps its current value and the tiers keep their
        // set-up state.
        if (string.IsNullOrEmpty(saved))
            return;

        string[] parts = saved.Split(SaveSeparator);
        unlockedTier = int.Parse(parts[0]);
        RaceTier[] tiers = GameData.instance.tiers;
        // Part i+1 belongs to tier i. The double bound leaves later tiers unloaded when the save
        // has fewer parts, and ignores surplus parts.
        for (int i = 0; i < tiers.Length && i + 1 < parts.Length; i++)
            tiers[i].Load(parts[i + 1]);
    }

    private void Save()
    {
        // The format is unlockedTier|tier1|tier2 and so on, e.g. 3|a|b for two tiers. Load maps
        // parts by array index, so tier order in GameData must stay the same between save and
        // load.
        var parts = new List<string> { unlockedTier.ToString() };
        foreach (RaceTier tier in GameData.instance.tiers)
            parts.Add(tier.GetSaveString());
        SaveManager.Instance.SetString(PrefsKey, string.Join(SaveSeparator.ToString(), parts));
    }

    public void RefreshNamesForLang(string langId)
    {
        foreach (RaceTier tier in GameData.instance.tiers)
            tier.influenceRaceGroup.RefreshNames(langId);
    }

    public RaceTier[] GetTierDatas()
    {
        return GameData.instance.tiers;
    }

    public RaceTier GetTierData(int tier)
    {
        // Matches on each tier's Tier value, not its array position, and returns null when none
        // matches.
        return Array.Find(GameData.instance.tiers, t => t.Tier == tier);
    }

    public BossRaceGroup GetBossGroup(int tier)
    {
        return GetTierData(tier).bossRaceGroup;
    }

    public bool IsLimitedUnlocked()
    {
        return unlockedTier >= LimitedUnlockTier;
    }

    public bool IsModifiedUnlocked()
    {
        return unlockedTier >= ModifiedUnlockTier;
    }

    public int? GetLowestPendingDemoTier()
    {
        int tier = shownDemoTier + 1;
        // Returns the tier after the last demo shown, if that tier is unlocked. For example, shown
        // 1 and unlocked 3 gives 2, while shown 3 and unlocked 3 gives null.
        return tier <= ClampedUnlockedTier ? tier : (int?)null;
    }

    public void ShownDemoForTier(int tier)
    {
        if (tier > shownDemoTier) {
            shownDemoTier = tier;
            SaveManager.Instance.SetString(DemoPrefsKey, shownDemoTier.ToString());
        }
    }

    public void UnlockTier(int tier)
    {
        // Equal or lower tiers are ignored, so UnlockTier never lowers progress.
        if (tier > unlockedTier) {
            unlockedTier = tier;
            Save();
        }
    }

    public void RaceCompleted(RaceData raceData, bool hasWon)
    {
        switch (raceData.Variant) {
            case RaceVariant.Debug:
            case RaceVariant.Tutorial:
            case RaceVariant.Brand:
            case RaceVariant.Versus:
                break;
            default:
                // GetTierData returns null for an unknown tier, which throws here.
                GetTierData(raceData.Tier).RaceFinished(raceData.Variant, hasWon);
                break;
        }
        // Exempt variants are saved too, and the save happens before listeners run.
        Save();
        if (RaceCompletedEvent != null)
            RaceCompletedEvent(raceData, hasWon);
    }

    public string GetBossAnalyticsId(int tier, int boss, int step)
    {
        return "boss_t" + tier + "_b" + boss + "_s" + step;
    }

    public RaceDifficulty CalcRelativeDifficultyByTime(int tier, int targetTime, int playerTime)
    {
        // Only the two times are passed on.
        return GameUtils.CalcRelativeDifficultyByTime(targetTime, playerTime);
    }
}
