/*
 * Serializable car part group with its path, display name, price and win reward.
 */
using System;

[Serializable]
public class CarPartGroupData
{
    public string id;
    public string path;
    public string displayName;
    public Price price;
    public Reward winReward;
}
