/*
 * Static configuration for one daily task: its display order, its required count, its rewards, and
 * the factors GetAdjustedReward uses to scale soft-currency rewards by player level and to turn
 * fuel into soft currency for players with unlimited fuel.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyTaskData {
    [Serializable]
    [System.Xml.Serialization.XmlType("taskReward")] // the game's Reward is another type
    public class Reward {
        public DailyTaskReward type;
        public int subtype;
        public int quantity;
    }

    public int order;
    public DailyTaskType type;
    public DailyTaskRedir redir;
    public int requiredCounter;
    public float rewardLevelMult;
    public float softPerFuel;
    public string titleId;
    public string descId;
    public Reward[] rewards = new Reward[0];

    public DailyTaskData.Reward GetAdjustedReward(DailyTaskData.Reward reward, int playerLevel, bool playerHasUnlimitedFuel) {
        if (reward.type == DailyTaskReward.Fuel && playerHasUnlimitedFuel) { // Convert fuel reward into soft reward
            // Example: 10 fuel, softPerFuel 20, level 5 and rewardLevelMult 0.1 give floor(10 × 20
            // × 1.5) = 300 soft currency.
            return new DailyTaskData.Reward { type = DailyTaskReward.Soft, quantity = Mathf.FloorToInt(reward.quantity * softPerFuel * (1 + (playerLevel * rewardLevelMult))) };
        } else if (reward.type == DailyTaskReward.Soft) { // Modify soft reward
            // Example: 100 soft at level 3 with rewardLevelMult 0.25 gives floor(100 × 1.75) =
            // 175.
            return new DailyTaskData.Reward { type = DailyTaskReward.Soft, quantity = Mathf.FloorToInt(reward.quantity * (1 + (playerLevel * rewardLevelMult))) };
        } else {
            // Hard rewards, and fuel for players without unlimited fuel, are returned as the same
            // instance, unscaled.
            return reward;
        }
    }
}
