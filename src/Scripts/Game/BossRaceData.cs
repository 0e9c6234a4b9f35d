/*
 * Race data that always reports the Boss variant and carries optional picture and text id
 * overrides.
 */
using System;

[Serializable]
public class BossRaceData : RaceData
{
    bool beaten;
    public string picIdOverride;
    public string winTextId;
    public string loseTextId;
    public string entryTextId;

    public override RaceVariant Variant
    {
        get
        {
            return RaceVariant.Boss;
        }
    }
}
