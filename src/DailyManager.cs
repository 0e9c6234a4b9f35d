/*
 * Tracks progress through the daily races of all tiers, merged and sorted by day. The state is the
 * last cleared index, whether the last attempt was lost, and the time and cooldown of the last
 * race, saved under one key as a semicolon-separated string. RaceFinished records a result and
 * saves; CanRace waits until the cooldown since the last race has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyManager : MonoSingleton<DailyManager>
{
    private const string PrefsKey = "DM";
    private const char SaveSeparator = ';';

    /// <summary>
    /// Sorted by day, so an index here is a position in that order, not the day number.
    /// </summary>
    public DailyRaceData[] races = new DailyRaceData[0];

    /// <summary>
    /// -1 means nothing is cleared yet, so the current race is index 0.
    /// </summary>
    private int clearedDay = -1;
    private bool lastLost;
    private DateTime lastRaceTime = DateTime.MinValue;
    private int lastCooldown;

    protected override void Init()
    {
        base.Init();
        SetParent(PersistentAnchor.Get());
        var all = new List<DailyRaceData>();
        foreach (RaceTier tier in RaceManager.Instance.GetTierDatas())
            all.AddRange(tier.dailyRaceGroup.races);
        all.Sort((a, b) => a.day.CompareTo(b.day));
        races = all.ToArray();
        Load();
    }

    private void Load()
    {
        string saved = SaveManager.Instance.GetString(PrefsKey);
        if (string.IsNullOrEmpty(saved))
            return;
        string[] parts = saved.Split(SaveSeparator);
        // Fields are read in the order Save writes them: cleared index, lost bit, time in ticks,
        // cooldown in seconds.
        clearedDay = int.Parse(parts[0]);
        lastLost = parts[1] == "1";
        lastRaceTime = new DateTime(long.Parse(parts[2]));
        lastCooldown = int.Parse(parts[3]);
    }

    private void Save()
    {
        SaveManager.Instance.SetString(PrefsKey, string.Join(SaveSeparator.ToString(), clearedDay, lastLost.ToBit(), lastRaceTime.Ticks, lastCooldown));
    }

    public int ClearedDay
    {
        get { return clearedDay; }
    }

    public int CurrentRaceIndex
    {
        // Clamped to the last race, e.g. with 10 races and clearedDay 9 the current index stays 9.
        get { return Mathf.Clamp(clearedDay + 1, 0, races.Length - 1); }
    }

    public int GetMaxStep()
    {
        return races.Length;
    }

    public DailyRaceData GetCurrentRace()
    {
        return races[CurrentRaceIndex];
    }

    public DailyRaceData GetNextRace()
    {
        return GetCurrentRace();
    }

    public int CooldownSeconds
    {
        // Seconds left, rounded up and negative once the cooldown is over, e.g. a 60 s cooldown
        // with 59.2 s gone gives 1.
        get { return Mathf.CeilToInt((float)(lastRaceTime.AddSeconds(lastCooldown) - DateTimeStore.Now).TotalSeconds); }
    }

    public bool CanRace()
    {
        return races.Length > 0 && CooldownSeconds <= 0;
    }

    public bool IsCurrentRaceRepeated()
    {
        return lastLost;
    }

    public DailyState GetStateForDay(int dayIndex)
    {
        // Once the last race is cleared it reads as Completed, although it is also the current
        // index.
        if (dayIndex <= clearedDay)
            return DailyState.Completed;
        if (dayIndex == CurrentRaceIndex)
            return lastLost ? DailyState.ActiveFailed : DailyState.Active;
        return DailyState.Locked;
    }

    public void RaceFinished(bool won)
    {
        DailyRaceData race = GetCurrentRace();
        lastRaceTime = DateTimeStore.Now;
        lastCooldown = race.cooldownSeconds;
        lastLost = !won;
        if (won)
            clearedDay = Math.Min(CurrentRaceIndex, races.Length - 1);
        Save();
    }
}
