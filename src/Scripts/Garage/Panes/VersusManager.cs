using System;
using System.Collections;
using UnityEngine;

// The versus mode: whether it is switched on (the killswitch the game fetches, else its saved or configured value),
// and in which tiers it is open: a tier's versus races open once the boss race its visibility data names is beaten.
public class VersusManager : MonoSingleton<VersusManager>
{
    public bool modeEnabled;

    private VersusKillswitchFetcher killswitchFetcher;

    protected override void Init()
    {
        base.Init();
        SetParent(PersistentAnchor.Get());
        killswitchFetcher = gameObject.AddComponent<VersusKillswitchFetcher>();
        StartCoroutine(RefreshModeEnabled());
    }

    private IEnumerator RefreshModeEnabled()
    {
        if (killswitchFetcher.CanDownload()) {
            killswitchFetcher.DownloadKillswitch();
            while (!killswitchFetcher.IsReady)
                yield return null;
        }
        killswitchFetcher.UpdateValueIfNecessary();
        modeEnabled = killswitchFetcher.versusEnabled;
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
}
