using UnityEngine;

[System.Serializable]
public class SpecialLootboxOfferData {

	public string id; // Used for analytics etc

	/// <summary>
	/// XmlSerializer rejects two types with the same name and namespace, so this enum is renamed
	/// away from OneTimeOfferData.Condition.
	/// </summary>
	[System.Xml.Serialization.XmlType("SpecialLootboxOfferCondition")] // OneTimeOfferData has a Condition too
	public enum Condition {
		TierFinished,
		CarBought
	}
	public Condition conditionType;
	public int conditionValue;
	public int durationHours; // How long the player has to buy it

	public int priceHard;
	public string lootboxId;
}
