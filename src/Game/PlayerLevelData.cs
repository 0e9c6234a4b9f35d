/*
 * Serializable per-level record of XP needed, a reward and a fuel-refill flag, with an empty
 * constructor for serializers.
 */
using System;

[Serializable]
public class PlayerLevelData
{
    public int xpToNextLevel;
    public int reward;
    public bool refillFuel;

    public PlayerLevelData(int xp, int reward, bool refillFuel)
    {
        this.xpToNextLevel = xp;
        this.reward = reward;
        this.refillFuel = refillFuel;
    }

    public PlayerLevelData()
    {

    }


}
