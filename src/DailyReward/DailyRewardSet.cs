/*
 * Serializable set of daily rewards identified by one id.
 */
using System;

[Serializable]
public class DailyRewardSet
{
    public string id;
    public DailyReward[] dailyRewards;
}
