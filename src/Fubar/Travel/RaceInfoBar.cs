/*
 * Fills the race detail panel for one race of a tier. It shows either a locked view with a
 * character picture, or the race's name, description, stats, map picture, progress bar,
 * requirement text and zone rank chooser. The generic LoadRace does the work. Refresh re-runs it
 * by looking up the group for the stored tier and variant, and ZoneRankChosen stores a rank on the
 * zone group and reloads. For daily races on cooldown, Refresh is handed to Reinvoke with the
 * remaining seconds, and isLocked keeps Refresh from replacing the locked view.
 */
using UnityEngine;

public class RaceInfoBar : MonoBehaviour
{
    public TextMesh fuelCostDisplay;
    public TMPStringLabel raceNameDisplay;
    public TMPStringLabel raceDescriptionDisplay;
    public RaceInfoDisplayGroup infoDisplays;
    public DailyRaceCooldownDisplay raceCooldownDisplay;
    public ProgressBar raceGroupProgressBar;
    public RankChooser rankChooser;
    /// <summary>
    /// Read by Refresh and ZoneRankChosen to find the group to reload. The generic LoadRace
    /// overwrites both with the current race's own tier and variant.
    /// </summary>
    public int currentTier;
    public RaceVariant currentRaceVariant;
    public GameObject pic;

    public RaceButton raceButton;
    public GameObject raceInfoGroup;
    public GameObject tierLockedInfoGroup;
    public StringLabel tierLockedInfoDisplay;
    public SpriteRenderer tierLockedPic;
    /// <summary>
    /// True from SetForLocked until SetForUnlocked. While it is true, Refresh does nothing.
    /// </summary>
    private bool isLocked;

    public GameObject requirementGroup;
    public TMPStringLabel requirementLabelDisplay;
    public TextMesh requirementDisplay;

    public GameObject rankingGroup;
    public GameObject rankingGroupMultiplayer;

    public void SetForLocked(int tier, string picId)
    {
        raceInfoGroup.SetActive(false);
        tierLockedInfoGroup.SetActive(true);
        // The label is filled with the tier minus one; for tier 3 it gets "2".
        tierLockedInfoDisplay.RefreshWithParams(new[] { (tier - 1).ToString() });
        // Show tier-before car
        foreach (var transform in tierLockedPic.transform.GetComponentsInChildren<Transform>(true))
        {
            // GetComponentsInChildren also returns the root transform itself, so it is skipped to
            // keep the container while its old pictures are destroyed.
            if (transform != tierLockedPic.transform)
            {
                Destroy(transform.gameObject);
            }
        }
        var go = Instantiate(MenuSprites.GetBigCharacterGameObject(picId));
        go.transform.parent = tierLockedPic.transform;
        go.transform.localPosition = new Vector3(0, -42f, 0);
        go.transform.localScale = Vector3.one * 1.35f;
        // Set last; from here on, a scheduled Refresh leaves this locked view in place.
        isLocked = true;
    }
    public void SetForUnlocked()
    {
        raceInfoGroup.SetActive(true);
        tierLockedInfoGroup.SetActive(false);
        isLocked = false;
    }

    /// <summary>
    /// Stores the tier and variant, then Refresh picks the matching group from the tier data and
    /// calls the generic LoadRace.
    /// </summary>
    public void LoadRace(int currentTier, RaceVariant variant)
    {
        this.SetForUnlocked();
        this.currentTier = currentTier;
        this.currentRaceVariant = variant;
        Refresh();
    }

    public void LoadRace<T>(RaceGroup<T> raceGroup) where T : RaceData, new()
    {
        this.SetForUnlocked();
        this.currentTier = raceGroup.Tier;
        this.currentRaceVariant = raceGroup.Variant;

        // The current race's tier and variant replace the group's values just stored; later
        // reloads use these.
        RaceData race = raceGroup.GetCurrentRace();
        currentTier = race.Tier;
        currentRaceVariant = race.Variant;

        raceNameDisplay.RefreshWithId(race.NameId);
        raceDescriptionDisplay.RefreshWithId(race.DescriptionId);
        infoDisplays.SetInfo(race);
        fuelCostDisplay.text = race.fuelCost.ToString();

        // With cooldown left, the countdown is shown and Refresh is passed to Reinvoke with those
        // seconds, so the panel reloads when the cooldown ends. The race button is enabled in
        // every branch.
        if (race is DailyRaceData)
        {
            int cds = DailyManager.Instance.CooldownSeconds;
            if (cds > 0)
            {
                raceCooldownDisplay.SetActive(true);
                raceCooldownDisplay.Set(cds);
                this.Reinvoke(Refresh, cds);
                raceButton.SetEnabled(true);
                if (DailyManager.Instance.IsCurrentRaceRepeated())
                {
                    raceCooldownDisplay.SetForRepeat();
                }
                else
                {
                    raceCooldownDisplay.SetForNext();
                    // Replaces the stats set above with the next daily race's, while the name and
                    // description stay those of the current race.
                    infoDisplays.SetInfo(DailyManager.Instance.GetNextRace());
                }
            }
            else
            {
                raceCooldownDisplay.SetActive(false);
                // Cancels a Refresh left pending from an earlier daily cooldown so it cannot
                // reload this panel later.
                this.CancelInvoke(Refresh);
                raceButton.SetEnabled(true);
            }
        }
        else
        {
            raceCooldownDisplay.SetActive(false);
            this.CancelInvoke(Refresh);
            raceButton.SetEnabled(true);
        }

        // Old map objects are destroyed before the new one is added, so repeated loads do not
        // stack pictures; the root itself is skipped.
        foreach (var transform in pic.transform.GetComponentsInChildren<Transform>(true))
        {
            if (transform != pic.transform)
            {
                Destroy(transform.gameObject);
            }
        }
        var go = Instantiate(MenuSprites.Instance.GetMapGameObject(raceGroup.MapPicId));
        go.transform.parent = pic.transform;
        go.transform.localPosition = new Vector3(0, -23f, 0);
        // Ids containing "boss", "rivalrace_1" or "rivalrace_5" get scale 1.6, all others 2.9.
        // Contains also matches longer ids such as rivalrace_10.
        if (raceGroup.MapPicId.Contains("boss") || raceGroup.MapPicId.Contains("rivalrace_1") || raceGroup.MapPicId.Contains("rivalrace_5"))
        {
            go.transform.localScale = Vector3.one*1.6f;
        }
        else
        {
            go.transform.localScale = Vector3.one * 2.9f;
        }

        // These flags collect whether any race type below wants the progress bar or the
        // requirement row. They are applied once after all checks, so a race matching none hides
        // both.
        bool displayRaceProgress = false;
        bool displayRequirement = false;

        // Influence race: update progress display
        if (race is InfluenceRaceData)
        {
            var influenceRace = race as InfluenceRaceData;
            raceGroupProgressBar.SetActive(true);
            raceGroupProgressBar.Set(influenceRace.Progress);

            // Check multiplayer and choose correct ranking group
            if (MultiplayerController.CanUseMultiplayer())
            {
                rankingGroupMultiplayer.SetActive(true);
                rankingGroup.SetActive(false);
            }
            else
            {
                rankingGroup.SetActive(true);
                rankingGroupMultiplayer.SetActive(false);
            }

            displayRaceProgress = true;
        }
        else
        {
            rankingGroupMultiplayer.SetActive(false);
            rankingGroup.SetActive(false);
        }

        // Modified race: update display
        if (race is ModifiedRaceData)
        {
            var modifiedRaceData = race as ModifiedRaceData;
            raceGroupProgressBar.SetActive(true);
            raceGroupProgressBar.Set(modifiedRaceData.Progress);

            // The requirement text is the race's maxRating.
            requirementDisplay.text = modifiedRaceData.maxRating.ToString();
            requirementLabelDisplay.RefreshWithId("map_req_modified_label");

            displayRaceProgress = true;
            displayRequirement = true;
        }

        // Limited race: update progress and required opponent car
        if (race is LimitedRaceData)
        {
            var limitedRace = race as LimitedRaceData;
            raceGroupProgressBar.SetActive(true);
            raceGroupProgressBar.Set(limitedRace.Progress);
            var opponentParams = limitedRace.GetOpponent();
            // The requirement text is the display name of the opponent's car, looked up by its id.
            requirementDisplay.text = CarManager.Instance.GetCar(opponentParams.carParams.id).displayName.ToString();
            requirementLabelDisplay.RefreshWithId("map_req_limited_label");

            displayRaceProgress = true;
            displayRequirement = true;
        }

        // Master race: update progress
        if (race is MasterRaceData)
        {
            var masterRace = race as MasterRaceData;
            raceGroupProgressBar.SetActive(true);
            raceGroupProgressBar.Set(masterRace.Progress);

            displayRaceProgress = true;
        }

        // Final visibility comes from the flags, overriding the SetActive(true) calls in the
        // branches above.
        raceGroupProgressBar.SetActive(displayRaceProgress);
        requirementGroup.SetActive(displayRequirement);

        // ZoneRace rank chooser
        if (race is ZoneRaceData)
        {
            ZoneRaceGroup zoneRaceGroup = raceGroup as ZoneRaceGroup;
            rankChooser.SetActive(true);
            PlayerCar playerCar = CarManager.Instance.CurrentPlayerCar;

            if (playerCar == null || playerCar.Data.tier < raceGroup.Tier)
            {
                rankChooser.SetMaxRank(ZoneRaceData.Rank.Rookie);
            }
            else
            {
                int time = playerCar.GetSimdQuarterTime();
                RaceData raceData = zoneRaceGroup.GetRace(ZoneRaceData.Rank.Pro);
                var relativeDifficulty = RaceManager.Instance.CalcRelativeDifficultyByTime(raceData.Tier, raceData.targetTime, time);
                if (relativeDifficulty == RaceDifficulty.Impossible)
                {
                    raceData = zoneRaceGroup.GetRace(ZoneRaceData.Rank.Amateur);
                    relativeDifficulty = RaceManager.Instance.CalcRelativeDifficultyByTime(raceData.Tier, raceData.targetTime, time);
                    if (relativeDifficulty == RaceDifficulty.Impossible)
                    {
                        rankChooser.SetMaxRank(ZoneRaceData.Rank.Rookie);
                    }
                    else
                    {
                        rankChooser.SetMaxRank(ZoneRaceData.Rank.Amateur);
                    }
                }
                else
                {
                    rankChooser.SetMaxRank(ZoneRaceData.Rank.Pro);
                }
                // Highlights the group's stored rank even if it is above the new maximum;
                // SetMaxRank only dims the items.
                rankChooser.SetRank(zoneRaceGroup.Rank);
            }
        }
        else
        {
            rankChooser.SetActive(false);
        }
    }

    private void ShowRequirementDisplay()
    {
    }

    private void HideRequirementDisplay()
    {
    }

    public void ZoneRankChosen(ZoneRaceData.Rank rank)
    {
        // Writes the rank into currentTier's zone group and reloads the panel from that group.
        var raceGroup = RaceManager.Instance.GetTierData(currentTier).zoneRaceGroup;
        raceGroup.SetRank(rank);
        LoadRace(raceGroup);
    }

    public void Refresh()
    {
        if (!isLocked)
        {
            var tier = RaceManager.Instance.GetTierData(currentTier);
            // Variants not listed here leave the panel unchanged.
            switch (currentRaceVariant)
            {
                case RaceVariant.Influence: LoadRace(tier.influenceRaceGroup); break;
                case RaceVariant.Zone: LoadRace(tier.zoneRaceGroup); break;
                case RaceVariant.Boss: LoadRace(tier.bossRaceGroup); break;
                case RaceVariant.Daily: LoadRace(tier.dailyRaceGroup); break;
                case RaceVariant.Modified: LoadRace(tier.modifiedGroup); break;
                case RaceVariant.Limited: LoadRace(tier.limitedRaceGroup); break;
                case RaceVariant.Master: LoadRace(tier.masterRaceGroup); break;
            }
        }
    }

    private void ShowRankWindowAction()
    {
        // Both rank window actions open their ranking window set up for currentTier, passing false
        // as the second argument.
        var window = MenuControl.instance.rankingWindow;
        window.SetForTier(currentTier, false);
        window.Show();
    }

    private void ShowRankWindowMultiplayerAction()
    {
        var window = MenuControl.instance.rankingWindowMultiplayer;
        window.SetForTier(currentTier, false);
        window.Show();
    }
}
