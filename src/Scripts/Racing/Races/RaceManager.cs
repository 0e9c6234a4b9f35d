using System;
using System.Collections.Generic;

// The race tiers of the game's data with the player's progress in them: the highest unlocked tier and
// each tier's race groups, saved together under one key.
public class RaceManager : MonoSingleton<RaceManager>
{
    private const string PrefsKey = "RM";
    private const char SaveSeparator = '|';

    private int unlockedTier = 1;

    public bool debugUnlockRaces;

    public int UnlockedTier
    {
        get { return unlockedTier; }
    }

    public int ClampedUnlockedTier
    {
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
        string saved = SaveManager.Instance.GetString(PrefsKey);
        if (string.IsNullOrEmpty(saved))
            return;

        string[] parts = saved.Split(SaveSeparator);
        unlockedTier = int.Parse(parts[0]);
        RaceTier[] tiers = GameData.instance.tiers;
        for (int i = 0; i < tiers.Length && i + 1 < parts.Length; i++)
            tiers[i].Load(parts[i + 1]);
    }

    private void Save()
    {
        var parts = new List<string> { unlockedTier.ToString() };
        foreach (RaceTier tier in GameData.instance.tiers)
            parts.Add(tier.GetSaveString());
        SaveManager.Instance.SetString(PrefsKey, string.Join(SaveSeparator.ToString(), parts));
    }

    public RaceTier[] GetTierDatas()
    {
        return GameData.instance.tiers;
    }

    public RaceTier GetTierData(int tier)
    {
        return Array.Find(GameData.instance.tiers, t => t.Tier == tier);
    }

    public void UnlockTier(int tier)
    {
        if (tier > unlockedTier) {
            unlockedTier = tier;
            Save();
        }
    }

    public string GetBossAnalyticsId(int tier, int boss, int step)
    {
        return "boss_t" + tier + "_b" + boss + "_s" + step;
    }

    public RaceDifficulty CalcRelativeDifficultyByTime(int tier, int targetTime, int playerTime)
    {
        return GameUtils.CalcRelativeDifficultyByTime(targetTime, playerTime);
    }
}
