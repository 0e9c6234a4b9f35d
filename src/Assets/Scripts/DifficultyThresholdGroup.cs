using System;
using System.Xml.Serialization;

/// <summary>
/// A structure of difficulty threshold times for an opponent tier.
/// </summary>
[Serializable]
public struct DifficultyThresholdGroup
{
    /// <summary>
    /// One group per opponent tier. The fields stay public so serializers can read and write them
    /// directly.
    /// </summary>
    public int tier;
    public float easyTime;
    public float challengingTime;
    public float hardTime;

    public DifficultyThresholdGroup(int tier, float easyTime, float challengingTime, float hardTime)
    {
        this.tier = tier;
        this.easyTime = easyTime;
        this.challengingTime = challengingTime;
        this.hardTime = hardTime;
    }
}
