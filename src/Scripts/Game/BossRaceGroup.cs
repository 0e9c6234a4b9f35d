/*
 * Tracks progress through a boss race group as one counter, CurrentTotalStep, which indexes races
 * and is saved and loaded as a plain integer string. The fixed cumulative table bossStepTotals
 * splits those steps into four bosses of 2, 2, 2 and 3 steps. CurrentBoss, LastBoss and the
 * completion methods map the counter onto a boss and a step within that boss. Advance raises the
 * counter until it reaches MaxStep, after which IsCompleted holds and CanRace fails.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Progress within one boss: the step reached, how many steps that boss has, and whether the group
/// is at or past its final race.
/// </summary>
public struct BossCompletion
{
    public int currentStep; public int totalSteps; public bool isLast;
    public BossCompletion(int currentStep, int totalSteps) { this.currentStep = currentStep; this.totalSteps = totalSteps; isLast = false; }
    public BossCompletion(int currentStep, int totalSteps, bool isLast) { this.currentStep = currentStep; this.totalSteps = totalSteps; this.isLast = isLast; } 
}

[Serializable]
public class BossRaceGroup : RaceGroup<BossRaceData>
{
    public string[] bossPicIds;

    public BossRaceGroup()
    {
        mapPosition = new Vector2(0f, 0f);
    }

    [XmlIgnore] public int CurrentTotalStep { get; set; }
    public int MaxStep { get { return races.Length; } }

    private int[] bossStepCounts = new int[] { 2, 2, 2, 3};
    private int[] bossStepTotals = new int[] { 2, 4, 6, 9 };

    public int CurrentBoss
    {
        get
        {
            int index = bossStepTotals.Length - 1;
            // Walks down from the last boss while the previous boss's cumulative total still
            // exceeds the step; for step 3, 6 and 4 exceed it but 2 does not, so the loop stops at
            // index 1, the second boss.
            for (int step = CurrentTotalStep; index > 0 && bossStepTotals[index - 1] > step; index -= 1);
            return index;
        }
    }

    public int LastBoss
    {
        get
        {
            int index = bossStepTotals.Length - 1;
            // Same search applied to one step back, clamped at zero, giving the boss of the step
            // just finished.
            for (int step = Mathf.Max(CurrentTotalStep - 1, 0); index > 0 && bossStepTotals[index - 1] > step; index -= 1) ;
            return index;
        }
    }

    public BossCompletion GetLastBossCompletion()
    {
        // Steps the counter back so CurrentBoss reports the previous step's boss, then restores it
        // before building the result; with the counter at 4 this yields step 1 of 2 for boss 1.
        --CurrentTotalStep;
        var bossIndex = CurrentBoss;
        var totalStep = 0;
        if (bossIndex == 0)
        {
            totalStep = CurrentTotalStep;
        }
        else
        {
            totalStep = CurrentTotalStep - bossStepTotals[bossIndex - 1];
        }
        ++CurrentTotalStep;
        return new BossCompletion(totalStep, bossStepCounts[bossIndex], CurrentTotalStep >= MaxStep-1);
    }

    //E.g 1/2, 2/2, 1/2, 1/3
    public BossCompletion GetCurrentBossCompletion()
    {
        // The step within the current boss is the counter minus all earlier bosses' steps; a
        // counter of 7 gives boss 3 and 7 - 6 = 1 of 3 steps.
        var bossIndex = CurrentBoss;
        var totalStep = 0;
        if (bossIndex == 0)
        {
            totalStep = CurrentTotalStep;
        } else
        {
            totalStep = CurrentTotalStep - bossStepTotals[bossIndex - 1];
        }
 
        return new BossCompletion(totalStep, bossStepCounts[bossIndex], CurrentTotalStep >= MaxStep-1);
    }

    public override BossRaceData GetCurrentRace()
    {
        // Past the end, the index is clamped to the last race, so a completed group still returns
        // its final race instead of indexing out of range.
        if(CurrentTotalStep >= MaxStep)
        {
            return races[Mathf.Min(CurrentTotalStep, MaxStep-1)];
        }
        return races[CurrentTotalStep];
    }

    public bool Advance()
    {
        // Stops at MaxStep; a false result tells the caller the counter did not move.
        if(CurrentTotalStep < MaxStep)
        {
            ++CurrentTotalStep;
            return true;
        }
        return false;
    }

    public bool IsCompleted()
    {
        return CurrentTotalStep >= MaxStep;
    }

    public override void Setup(int tier)
    {
        base.Setup(tier);
        // Four entries, one per boss, each taken from the race that ends that boss, which is races
        // index 1, 3, 5 and 8; this needs at least nine races.
        bossPicIds = new string[4];

        for (int i = 0; i < bossStepTotals.Length; i++)
        {
            bossPicIds[i] = races[bossStepTotals[i] - 1].picIdOverride;
        }
    }

    public override string DefaultNameId
    {
        get
        {
            return "map_label_boss";
        }
    }

    public override string DefaultDescriptionId
    {
        get
        {
            return "map_desc_boss";
        }
    }

    public override bool CanRace()
    {
        // Requires more than one race, the group to be unlocked and the counter not yet at
        // MaxStep.
        return MaxStep > 1 && isUnlocked && !IsCompleted();
    }

    public override string GetSaveString()
    {
        return CurrentTotalStep.ToString();
    }

    public override void LoadFromString(string savedString)
    {
        // int.Parse throws if the saved string is not an integer.
        CurrentTotalStep = int.Parse(savedString);
    }

    public override string MapPicId
    {
        get
        {
            var savedPicId = GetCurrentRace().picIdOverride;
            return string.IsNullOrEmpty(savedPicId) ? base.MapPicId : savedPicId;
        }
    }

    public string MainBossMapPicId
    {
        get
        {
            var savedPicId = races[races.Length-1].picIdOverride;
            // Falls back to MapPicId, which itself falls back to the base picture when the current
            // race has no override.
            return string.IsNullOrEmpty(savedPicId) ? MapPicId : savedPicId;
        }
    }

    public void SetDebugAlmostWon()
    {
        CurrentTotalStep = MaxStep - 1;
    }
}
