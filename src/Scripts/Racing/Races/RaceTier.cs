/*
 * Bundles a tier's race groups, one for each race kind, along with the mechanic and versus map
 * placement. Setup passes the tier down to every group. RaceFinished advances the matching group
 * on a win, reports boss analytics, unlocks the next tier and fires achievements. The lock and
 * unlock methods toggle the groups' isUnlocked flags. Progress is saved as group save strings
 * joined by colons in a fixed order and read back by position, so strings with fewer parts still
 * load.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class RaceTier
{
    [XmlAttribute("tier")]
    public int Tier { get; set; }

    public Vector2 mechanicPosition;
    public Vector2 versusPosition;
    public float versusScale;
    
    public InfluenceRaceGroup influenceRaceGroup = new InfluenceRaceGroup();
    public ZoneRaceGroup zoneRaceGroup = new ZoneRaceGroup();
    public BossRaceGroup bossRaceGroup = new BossRaceGroup();
    public DailyRaceGroup dailyRaceGroup = new DailyRaceGroup();
    public ModifiedRaceGroup modifiedGroup = new ModifiedRaceGroup();
    public LimitedRaceGroup limitedRaceGroup = new LimitedRaceGroup();
    public MasterRaceGroup masterRaceGroup = new MasterRaceGroup();
    
    /// <summary>
    /// Tier defaults to 1; deserialization sets it from the "tier" XML attribute after
    /// construction.
    /// </summary>
    public RaceTier()
    {
        this.mechanicPosition = new Vector2(-200f, 100f);
        this.Tier = 1;
    }

    /// <summary>
    /// Each group ignores repeat Setup calls, so calling this twice keeps the first tier.
    /// </summary>
    public void Setup(int tier)
    {
        this.influenceRaceGroup.Setup(tier);
        this.zoneRaceGroup.Setup(tier);
        this.bossRaceGroup.Setup(tier);
        this.dailyRaceGroup.Setup(tier);
        this.modifiedGroup.Setup(tier);
        this.limitedRaceGroup.Setup(tier);
        this.masterRaceGroup.Setup(tier);
    }

    /// <summary>
    /// Group save strings must not contain this character, or Load would split them in the wrong
    /// places.
    /// </summary>
    const char SaveSeparator = ':';
    [XmlIgnore]
    public bool mechanicUnlocked = true;
    public float mechanicScale = 1;

    /// <summary>
    /// Called when a race finishes to log progress.
    /// </summary>
    public void RaceFinished(RaceVariant variant, bool hasWon)
    {
        switch (variant)
        {
            case RaceVariant.Influence:
                if (hasWon)
                {
                    // Advance returns false once the group is finished, so later wins never push
                    // CurrentStep past MaxStep.
                    influenceRaceGroup.Advance();

                    // Checked right after advancing, so the win that finishes the last step is the
                    // one that reports the achievement.
                    if (influenceRaceGroup.IsCompleted())
                    {
                        AchievementManager.Instance.InfluenceRaceCompleted(this.Tier);
                    }
                }
                break; 

            case RaceVariant.Zone:
                break;

            case RaceVariant.Boss:
                if (hasWon)
                {
                    // The completion data is read before Advance, so currentStep + 1 names the
                    // boss step just beaten.
                    var completion = bossRaceGroup.GetCurrentBossCompletion();
                    string boss_battle_type = RaceManager.Instance.GetBossAnalyticsId(Tier, bossRaceGroup.CurrentBoss, completion.currentStep + 1);
                    var parameters = new Dictionary<string, object>();
                    parameters.Add("beaten", 1);
                    Analytics.ReportEvent(boss_battle_type, parameters);

                    // A CurrentTotalStep of zero means this win is the first boss step overall,
                    // and it is reported as the end of the tutorial with the player's shift counts
                    // and fuel use.
                    if (bossRaceGroup.CurrentTotalStep == 0)
                    {
                        string event_name = "tutorial_finished";
                        parameters = new Dictionary<string, object>();
                        parameters.Add("primary_car_id", "c" + CarManager.Instance.firstBoughtCar);
                        parameters.Add("early_count_tut", ProfileData.TotalEarlyShifts);
                        parameters.Add("perfect_count_tut", ProfileData.TotalPerfectShifts);
                        parameters.Add("late_count_tut", ProfileData.TotalLateShifts);
                        parameters.Add("burned_fuel", ProfileData.TotalUsedFuel);

                        Analytics.ReportEvent(event_name, parameters);
                    }
                    
                    
                    // Advance comes after both reports, so they see the step from before the win.
                    bossRaceGroup.Advance();

                    if (bossRaceGroup.IsCompleted())
                    {
                        // Finishing the last boss step is what opens the next tier.
                        RaceManager.Instance.UnlockTier(Tier + 1);
                        AchievementManager.Instance.BossBattleCompleted(this.Tier);
                    }
                }
                break;

            case RaceVariant.Daily:
                // The daily group handles wins and losses itself.
                dailyRaceGroup.RaceFinished(hasWon);
                break;

            case RaceVariant.Modified:
                if (hasWon)
                {
                    modifiedGroup.Advance();
                    if (modifiedGroup.IsCompleted())
                    {
                        AchievementManager.Instance.AllModifiedRacesWon();
                    }
                }
                break;

            // Limited and master wins only advance; no achievement is tied to them here.
            case RaceVariant.Limited:
                if (hasWon)
                {
                    limitedRaceGroup.Advance();
                }
                break;

            case RaceVariant.Master:
                if (hasWon)
                {
                    masterRaceGroup.Advance();
                }
                break;

            default:
                // Brand, Tutorial and any other unlisted variant throw, so callers may pass only
                // the variants handled above.
                throw new ArgumentOutOfRangeException();
        }

        if (hasWon)
        {
            // Daily, zone and master groups do not count toward the all-races achievement.
            bool allRacesCompleted = influenceRaceGroup.IsCompleted() &&
                modifiedGroup.IsCompleted() &&
                limitedRaceGroup.IsCompleted() &&
                bossRaceGroup.IsCompleted();

            if (allRacesCompleted)
            {
                AchievementManager.Instance.AllRacesCompleted(this.Tier);
            }
        }
    }
    
    public int GetPositionInRace(RaceVariant variant)
    {
        switch (variant)
        {
            case RaceVariant.Influence:
                // Counts down from MaxStep + 1: with MaxStep 5, CurrentStep 0 gives 6 and
                // CurrentStep 4 gives 2.
                return this.influenceRaceGroup.MaxStep - this.influenceRaceGroup.CurrentStep + 1;
            case RaceVariant.Zone:
                return 1;
            case RaceVariant.Boss:
                // The boss group counts with CurrentTotalStep rather than CurrentStep.
                return this.bossRaceGroup.MaxStep - this.bossRaceGroup.CurrentTotalStep + 1;
            case RaceVariant.Daily:
                return this.dailyRaceGroup.MaxStep - this.dailyRaceGroup.CurrentStep + 1;
            case RaceVariant.Modified:
                return this.modifiedGroup.MaxStep - this.modifiedGroup.CurrentStep + 1;
            case RaceVariant.Limited:
                return this.limitedRaceGroup.MaxStep - this.limitedRaceGroup.CurrentStep + 1;
            case RaceVariant.Brand:
                return 1;
            case RaceVariant.Master:
                return this.masterRaceGroup.MaxStep - this.masterRaceGroup.CurrentStep + 1;
            case RaceVariant.Tutorial:
                return 1;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Clears isUnlocked on six groups and hides the mechanic; the master group's flag is not
    /// touched.
    /// </summary>
    public void LockAllRaces()
    {
        this.influenceRaceGroup.isUnlocked = false;
        this.zoneRaceGroup.isUnlocked = false;
        this.bossRaceGroup.isUnlocked = false;
        this.dailyRaceGroup.isUnlocked = false;
        this.modifiedGroup.isUnlocked = false;
        this.limitedRaceGroup.isUnlocked = false;
        this.mechanicUnlocked = false;
    }

    /// <summary>
    /// Variants without a case, Master included, leave every flag unchanged.
    /// </summary>
    public void UnlockRace(RaceVariant variant)
    {
        switch (variant)
        {
            case RaceVariant.Influence:
                this.influenceRaceGroup.isUnlocked = true;
                break;
            case RaceVariant.Zone:
                this.zoneRaceGroup.isUnlocked = true;
                break;
            case RaceVariant.Boss:
                this.bossRaceGroup.isUnlocked = true;
                break;
            case RaceVariant.Daily:
                this.dailyRaceGroup.isUnlocked = true;
                break;
            case RaceVariant.Modified:
                this.modifiedGroup.isUnlocked = true;
                break;
            case RaceVariant.Limited:
                this.limitedRaceGroup.isUnlocked = true;
                break;
        }
    }

    public void UnlockAllRaces()
    {
        this.influenceRaceGroup.isUnlocked = true;
        this.zoneRaceGroup.isUnlocked = true;
        this.bossRaceGroup.isUnlocked = true;
        this.dailyRaceGroup.isUnlocked = true;
        this.modifiedGroup.isUnlocked = true;
        this.limitedRaceGroup.isUnlocked = true;
        this.mechanicUnlocked = true;
    }
    
    /// <summary>
    /// The order is influence, zone, boss, modified, limited, master, and the daily group is not
    /// part of this string. Load reads by the same positions, so a new group must be added at the
    /// end.
    /// </summary>
    public string GetSaveString()
    {
        return this.influenceRaceGroup.GetSaveString() + SaveSeparator
            + this.zoneRaceGroup.GetSaveString() + SaveSeparator
            + this.bossRaceGroup.GetSaveString() + SaveSeparator
            + this.modifiedGroup.GetSaveString() + SaveSeparator
            + this.limitedRaceGroup.GetSaveString() + SaveSeparator
            + this.masterRaceGroup.GetSaveString();
    }

    public void Load(string saveString)
    {
        // A string with fewer than three parts makes the indexing below throw.
        string[] raceGroupSaveStrings = saveString.Split(SaveSeparator);
        this.influenceRaceGroup.LoadFromString(raceGroupSaveStrings[0]);
        this.zoneRaceGroup.LoadFromString(raceGroupSaveStrings[1]);
        this.bossRaceGroup.LoadFromString(raceGroupSaveStrings[2]);

        // Example: a four-part string loads the modified group from the fourth part, while limited
        // and master keep their current state.
        if (raceGroupSaveStrings.Length > 3)
        {
            this.modifiedGroup.LoadFromString(raceGroupSaveStrings[3]);
        }

        if (raceGroupSaveStrings.Length > 4)
        {
            this.limitedRaceGroup.LoadFromString(raceGroupSaveStrings[4]);
        }
        
        if(raceGroupSaveStrings.Length > 5)
        {
            this.masterRaceGroup.LoadFromString(raceGroupSaveStrings[5]);
        }
    }
}
