/*
 * Serializable settings for a one-time offer: the condition that triggers it, timing and gameplay
 * requirements, a tier, and its rewards, with helpers that report which rewards are present and
 * whether a player's streak qualifies.
 */
using UnityEngine;

[System.Serializable]
public class OneTimeOfferData {

	public string id;

	public enum Condition {
		BlueprintCarBuy,
		LoseStreak,
		CloseRace
	}
	public Condition conditionType;
	public int conditionValue;
	public int timeHours;
	public int sessionsUntilShow;
	public int reqGameplays;
	public int reqStreak;

	public int tier;

	public string lootboxId;

	public Reward otherReward;

	#region Public methods

	public bool HasLootbox() {

		return !string.IsNullOrEmpty(lootboxId);
	}

	public bool HasOtherReward() {

		return (otherReward.GetCurrencyTypeCount() != 0);
	}

	/// <summary>
	/// A positive reqStreak needs at least that streak, a negative one needs at most it (e.g. -3
	/// accepts -5), and zero accepts any streak.
	/// </summary>
	public bool IsStreakConditionSatisfied(int playerStreak) {

		if(reqStreak > 0) {
			return (playerStreak >= reqStreak);
		}
		if(reqStreak < 0) {
			return (playerStreak <= reqStreak);
		}

		return true;
	}

	#endregion
}
