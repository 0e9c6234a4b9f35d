using Extensions.Printables;
using System.Collections.Generic;

[System.Serializable]
public class UnpackedLootbox {

	public string lootboxId;
	public LootboxData data;
	public int playerTier; // What tier the player is on which determines the items

	public List<LootboxDrop> allDrops; // All drops from base and improvement
	public List<LootboxDrop> baseDrops = new List<LootboxDrop>(); // All drops from base roll
	public List<LootboxDrop> improvedDrops = new List<LootboxDrop>(); // Drops from improvement, if any

	public bool isImproved;

	/// <summary>
	/// Call after baseDrops or improvedDrops change. Base drops come first, then improved.
	/// </summary>
	public void RefreshAllDrops() {
		allDrops = new List<LootboxDrop>();
		allDrops.AddRange(baseDrops);
		allDrops.AddRange(improvedDrops);
	}

	public override string ToString() {

		return	"[UnpackedLootbox] Id: " + lootboxId
			+ "\nImproved: " + isImproved
			+ "\nBase drops: " + baseDrops.ToPrintableString(PrintDir.Vertical)
			+ "\nImproved drops: " + improvedDrops.ToPrintableString(PrintDir.Vertical);
	}
}
