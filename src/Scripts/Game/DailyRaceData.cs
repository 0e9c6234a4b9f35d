/*
 * Race data that reports the Daily variant, holds day, cooldown and car override values, and
 * accepts any car because IsCarValid always returns true.
 */
using System;

[Serializable]
public class DailyRaceData : RaceData
{
    public int day;
    public int cooldownSeconds;
    public int criminalPicIndex;
    public string carModelOverride = "Police_1";
    public string carNameOverride = string.Empty;

    public override RaceVariant Variant
    {
        get
        {
            return RaceVariant.Daily;
        }
    }

    public override bool IsCarValid(CarParams carParams)
    {
        return true;
    }
}
