using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



public class LootboxUnpacker {

	private LootboxCurrencyDropData[] currencyDrops;
	private LootboxSubPartTierDropData[] subPartDropsByTier;
	private LootboxSubPartTypeDropData[] subPartDropsByType;
	private LootboxBlueprintDropData[] blueprintDrops;



	#region Public methods

	public void Init() {

		currencyDrops = GameData.instance.lootboxCurrencyDrops;
		subPartDropsByTier = GameData.instance.lootboxSubPartDropsByTier;
		subPartDropsByType = GameData.instance.lootboxSubPartDropsByType;
		blueprintDrops = GameData.instance.lootboxBlueprintDrops;
	}

	/// <summary>
	/// Builds random drops, then fixed drops, then shuffles so fixed drops are not always last.
	/// </summary>
	public UnpackedLootbox Unpack(LootboxData lootbox, int playerTier, bool improved = false) {

		var unpackedLootbox = new UnpackedLootbox();
		unpackedLootbox.lootboxId = lootbox.id;
		unpackedLootbox.data = lootbox;
		unpackedLootbox.playerTier = playerTier;

		var drops = new List<LootboxDrop>();

		// Generate random rolling drops
		for (int i = 0; i < lootbox.basicDropCount; i++) {

			var drop = GetDrop(lootbox, playerTier);
			drops.Add(drop);
		}

		// Generate fixed drops
		drops.AddRange(
			lootbox.fixedSoftCurrencyDrops
				.GetFilteredArray(q => GetFixedCurrencyDrop(CurrencyType.Cash, q))
		);

		drops.AddRange(
			lootbox.fixedPremiumCurrencyDrops
				.GetFilteredArray(q => GetFixedCurrencyDrop(CurrencyType.Premium, q))
		);

		drops.AddRange(
			lootbox.fixedSubPartDrops
				.GetFilteredArray(sd => GetFixedSubPartDrop(sd, playerTier))
		);

		drops.AddRange(
			lootbox.fixedBlueprintDrops
				.GetFilteredArray(d => GetFixedBlueprintDrop(d, playerTier))
		);

		drops.Shuffle();

		unpackedLootbox.baseDrops = drops;

		// improved only applies to lootboxes whose data allows improving.
		if (improved && lootbox.IsImprovable()) {

			Improve(unpackedLootbox); // Adds a new set of randomly generated items and reworks all drops
		}
		else {
			// allDrops stays null until RefreshAllDrops runs.
			unpackedLootbox.RefreshAllDrops(); // Will only have base drops that have already been filled
		}

		return unpackedLootbox;
	}

	/// <summary>
	/// Adds improved drops only once. Repeat calls and non-improvable boxes change nothing.
	/// </summary>
	public void Improve(UnpackedLootbox unpackedLootbox) {

		if (!unpackedLootbox.data.IsImprovable()) {
			return;
		}

		if (unpackedLootbox.isImproved) {
			return;
		}

		var improvedDrops = new List<LootboxDrop>();
		var lootbox = unpackedLootbox.data;

		// Generate random rolling drops
		for (int i = 0; i < lootbox.improvedDropCount; i++) {

			var drop = GetDrop(lootbox, unpackedLootbox.playerTier);
			drop.source = LootboxDrop.Source.Improved;
			improvedDrops.Add(drop);
		}

		unpackedLootbox.improvedDrops = improvedDrops;
		unpackedLootbox.isImproved = true;

		// Refresh all drops as we now have both base and improved at this point
		unpackedLootbox.RefreshAllDrops();
	}

	#endregion



	private LootboxDrop GetDrop(LootboxData lootbox, int playerTier) {

		var drop = new LootboxDrop();

		// Generate drop type roll
		drop.typeRoll = GetDropTypeRoll();
		drop.type = GetDropType(lootbox, drop.typeRoll);

		// Get initial generation roll
		FillDropDetailRoll(drop, playerTier, lootbox.dropBonus);

		drop.source = LootboxDrop.Source.Base;
		switch (drop.type) {
			case LootboxDropType.CurrencyCash:
				FillDropCurrencyItem(drop, CurrencyType.Cash);
				break;

			case LootboxDropType.CurrencyPremium:
				FillDropCurrencyItem(drop, CurrencyType.Premium);
				break;

			case LootboxDropType.SubPart:
				FillDropSubPart(drop, playerTier);
				break;

			case LootboxDropType.Blueprint:
				FillDropBlueprint(drop, playerTier);
				break;
			default:
				break;
		}

		return drop;
	}

	/// <summary>
	/// Cumulative ranges over a 0-99 roll. Example: chances 50/10/30/10 put roll 55 in premium
	/// (50-59). Rolls beyond the summed chances fall back to cash.
	/// </summary>
	private LootboxDropType GetDropType(LootboxData lootbox, int roll) {

		// Adding the chances to create weighted ranges
		int min = lootbox.softCurrencyChance;
		if (roll < min) {
			return LootboxDropType.CurrencyCash;
		}

		min += lootbox.premiumCurrencyChance;
		if (roll < min) {
			return LootboxDropType.CurrencyPremium;
		}

		min += lootbox.subPartChance;
		if (roll < min) {
			return LootboxDropType.SubPart;
		}

		min += lootbox.blueprintChance;
		if (roll < min) {
			return LootboxDropType.Blueprint;
		}

		return LootboxDropType.CurrencyCash; // Return default if the roll went through all checks
	}

	private void FillDropCurrencyItem(LootboxDrop drop, CurrencyType currencyType) {

		// detailRoll carries the tier in its hundreds and the roll in its last two digits.
		// Example: 234 is tier 3, roll 34.
		int tier = (drop.detailRoll / 100) + 1;
		int rarityRoll = drop.detailRoll % 100; // Get value from 0-99

		// Array.Find takes the first match, so each tier's rows must be ordered by rising
		// threshold. Threshold 100 catches any roll.
		var currencyDrop = Array.Find(
			currencyDrops,
			d => d.currencyType == currencyType && d.tier == tier && (d.threshold > rarityRoll || d.threshold == 100)
		);

		// With no match, quantity stays 0 and rarity keeps its default.
		if (currencyDrop == null) {
			return;
		}

		drop.rarity = LootboxDropRarity.Common;
		drop.quantity = currencyDrop.quantity;
	}

	private void FillDropSubPart(LootboxDrop drop, int playerTier) {

		int tier = (drop.detailRoll / 100) + 1;
		int partRoll = drop.detailRoll % 100; // Get value from 0-99
		int partTypeRoll = GetSubPartTypeRoll(); // Roll for sub part type
		drop.detail2Roll = partTypeRoll; // Store roll

		// Get rarity then part using those rolls
		var rarity = GetSubPartDropRarity(tier, partRoll);
		var partType = GetSubPartType(rarity, partTypeRoll);

		// Set drop rarity manually since we don't need lootbox categorization here
		drop.rarity = rarity;
		drop.quantity = 1;
		
		// Get id by whole type
		var subPartRarity = GetSubPartRarity(rarity);
		var subPart = GetSubPart(partType, tier, subPartRarity);
		if (subPart != null) {
			drop.id = subPart.invId;
		}
	}

	private LootboxDropRarity GetSubPartDropRarity(int partTier, int roll) {
		
		var dropData = Array.Find(
			subPartDropsByTier, d => d.tier == partTier && (d.threshold > roll || d.threshold == 100)
		);

		if (dropData == null) {
			return LootboxDropRarity.None;
		}

		return dropData.rarity;
	}
	
	private SubPartType GetSubPartType(LootboxDropRarity partRarity, int roll) {

		var dropData = Array.Find(
			subPartDropsByType, d => d.rarity == partRarity && (d.threshold > roll || d.threshold == 100)
		);

		if (dropData == null) {
			return SubPartType.Power; // Power is first enum, we don't have a none. Should never hit
		}

		return dropData.type;
	}

	private int GetBlueprintId(int tier, int roll) {

		var data = Array.Find(
			blueprintDrops, d => d.tier == tier && (d.threshold > roll || d.threshold == 100)
		);

		if (data == null) {
			// -1 means no table row matched this tier and roll.
			return -1;
		}

		return data.blueprintId;
	}

	private string GetBlueprintInventoryId(int blueprintId) {
		
		var blueprint = CarManager.Instance.GetBlueprintData(blueprintId);
		if (blueprint != null) { // Will not exist if id doesn't exist
			return blueprint.invId;
		}

		return null;
	}

	private SubPart GetSubPart(SubPartType subPartType, int subPartTier, SubPartRarity subPartRarity) {

		var subPart = CarManager.Instance.subParts
			.Find(s => s.type == subPartType && s.tier == subPartTier && s.rarity == subPartRarity);

		return subPart; // Returns null if not found
	}

	private SubPartRarity GetSubPartRarity(LootboxDropRarity lootboxRarity) {
		
		// Relies on LootboxDropRarity and SubPartRarity having matching numeric values.
		return (SubPartRarity)lootboxRarity;
	}

	private void FillDropBlueprint(LootboxDrop drop, int playerTier) {

		int tier = (drop.detailRoll / 100) + 1;
		int blueprintRoll = drop.detailRoll % 100; // Get value from 0-99

		int bpId = GetBlueprintId(tier, blueprintRoll);

		drop.id = GetBlueprintInventoryId(bpId);
		drop.rarity = LootboxDropRarity.Common;
		drop.quantity = 1;
	}

	private LootboxDrop GetFixedCurrencyDrop(CurrencyType currency, int quantity) {

		var drop = new LootboxDrop();
		drop.type = currency == CurrencyType.Cash ? LootboxDropType.CurrencyCash : LootboxDropType.CurrencyPremium;
		drop.quantity = quantity;
		drop.source = LootboxDrop.Source.Fixed;

		drop.rarity = LootboxDropRarity.Common;
		
		return drop;
	}

	private LootboxDrop GetFixedSubPartDrop(LootboxData.SubPartDrop dropData, int playerTier) {

		var drop = new LootboxDrop(); // Will be filled below

		drop.type = LootboxDropType.SubPart;

		// Random.Range with ints excludes the max, so tier -1 picks 1 to playerTier inclusive.
		var tier = dropData.tier != -1 ? dropData.tier : UnityEngine.Random.Range(1, playerTier + 1);
		FillDropDetailRoll(drop, tier, 0);

		// Roll for type (power, traction etc)
		drop.detail2Roll = GetSubPartTypeRoll();

		// Only the last two digits are used; the lookup uses tier itself rather than the roll's
		// hundreds.
		int subPartRoll = drop.detailRoll % 100; // Get value from 0-99

		// Generate rarity and type if not set manually
		var rarity = dropData.rarity != -1 ? ((LootboxDropRarity)dropData.rarity) : GetSubPartDropRarity(tier, subPartRoll);
		var subPartType = dropData.type != -1 ? ((SubPartType)dropData.type) : GetSubPartType(rarity, drop.detail2Roll);

		// Get id by whole type
		var subPartRarity = GetSubPartRarity(rarity);
		var subPart = GetSubPart(subPartType, tier, subPartRarity);
		if (subPart != null) {

			drop.id = subPart.invId;
		}

		drop.rarity = rarity;
		drop.quantity = 1;
		drop.source = LootboxDrop.Source.Fixed;

		return drop;
	}

	private LootboxDrop GetFixedBlueprintDrop(int blueprintId, int playerTier) {

		var drop = new LootboxDrop();
		drop.type = LootboxDropType.Blueprint;

		FillDropDetailRoll(drop, playerTier, 0);

		var tier = (drop.detailRoll / 100) + 1;
		var blueprintRoll = drop.detailRoll % 100; // Get value from 0-99

		// -1 means roll from the blueprint table.
		var bpId = blueprintId != -1 ? blueprintId : GetBlueprintId(tier, blueprintRoll);

		drop.id = GetBlueprintInventoryId(bpId);
		drop.rarity = LootboxDropRarity.Common;
		drop.quantity = 1;
		drop.source = LootboxDrop.Source.Fixed;

		return drop;
	}

	private int GetDropTypeRoll() {

		// 0 to 99 inclusive.
		return UnityEngine.Random.Range(0, 100);
	}

	/// <summary>
	/// Other drop types leave detailBaseRoll at 0 and only add the bonus.
	/// </summary>
	private void FillDropDetailRoll(LootboxDrop drop, int tierValue, int bonus) {

		switch(drop.type) {

			case LootboxDropType.CurrencyCash:
			case LootboxDropType.CurrencyPremium:
				// For currency, roll within the given tier
				drop.detailBaseRoll = UnityEngine.Random.Range(0, 100) + ((tierValue - 1) * 100);
				break;

			case LootboxDropType.SubPart:
			case LootboxDropType.Blueprint:
				// For subparts and blueprints, roll across all tiers up to the given one
				drop.detailBaseRoll = UnityEngine.Random.Range(0, tierValue * 100);
				break;
		}

		// Negative bonus rolls from bonus to 0, and positive bonus from 0 to bonus, both
		// inclusive.
		drop.detailBonus = bonus < 0 ? UnityEngine.Random.Range(bonus, 1) : UnityEngine.Random.Range(0, bonus + 1);
		drop.detailRoll = drop.detailBaseRoll + drop.detailBonus;

		// Knock to max tier
		var clamp = (tierValue * 100) - 1;

		// Clamp, reflecting any overflow back below the max
		if (drop.detailRoll < 0) {
			drop.detailRoll = 0;
		}
		else if (drop.detailRoll > clamp) {

			// Example: tier 3, clamp 299, roll 310 reflects to 288.
			var overflow = drop.detailRoll - clamp;
			drop.detailRoll = clamp - overflow;
		}
	}

	private int GetSubPartTypeRoll() {

		return UnityEngine.Random.Range(0, 100);
	}

	private string GetTag() {

		return "[LootboxUnpacker] ";
	}
}
