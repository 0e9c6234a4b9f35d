/*
 * Progressable race data that reports the Influence variant and holds three name strings
 * defaulting to empty.
 */
using System;
using UnityEngine;

[Serializable]
public class InfluenceRaceData : ProgressableRaceData
{
    public string defaultName = string.Empty;
    public string koName = string.Empty;
    public string jpName = string.Empty;

    public override RaceVariant Variant
    {
        get
        {
            return RaceVariant.Influence;
        }
    }
}
