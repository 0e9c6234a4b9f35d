/*
 * Holds serializable shop configuration. IAPData describes one in-app purchase.
 * ShopSpecialItemData lists reward variants, each guarded by comparisons against the player's cash
 * and premium amounts, and the tiers the item is allowed in. StarterPackData describes a pack that
 * can include a car, up to two currency packs and unlimited fuel, with discount and timing values.
 * Its Has methods decide which parts of the pack are present.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Contains in-app purchase information for a single item
/// </summary>
[Serializable]
public class IAPData
{
	public string id;

	public string sku;

	public bool consumable;

	public ShopItemType type;

	public float referencePrice;

	public override string ToString()
	{
		return string.Format("[IAPData: id={0}, sku={1}, consumable={2}, type={3}, referencePrice={4}]",
			id, sku, consumable, type, referencePrice);
	}
}

[Serializable]
public class ShopSpecialItemData
{
	public Variant[] variants = new Variant[0];
	public int[] allowedTiers = new int[0];
	
	/// <summary>
	/// Searches the variants one by one and matches only on exact id equality; an empty variants
	/// array always gives false.
	/// </summary>
	public bool ContainsId(string id)
	{
		return Array.FindIndex(variants, v => v.id == id) != -1;
	}

	[Serializable]
	public class Variant
	{
		public string id;

		public Reward reward;

		//cash condition
		public BoolOpType cashOp;

		//cash operand
		public int cashValue;

		//premium condition
		public BoolOpType premiumOp;

		//premium operand
		public int premiumValue;

		public bool isDefault;

		public string descriptionExtra;
		public string extra;

		/// <summary>
		/// Both the cash check and the premium check must pass. For example, cashOp Greater with
		/// cashValue 1000 and premiumOp Ignored is met by cash 1500 with any premium amount.
		/// </summary>
		public bool IsConditionSatisfied(int cash, int premium)
		{
			return IsOpSatisfied(cash, cashOp, cashValue) &&
				IsOpSatisfied(premium, premiumOp, premiumValue);
		}
		
		/// <summary>
		/// val1 is the player's amount and val2 is the configured operand, so Greater means the
		/// player has more than the operand. Ignored, and any value not listed, always passes.
		/// </summary>
		private bool IsOpSatisfied(int val1, BoolOpType op, int val2)
		{
			switch(op) {
			case BoolOpType.Ignored:
				return true;
			case BoolOpType.Equal:
				return val1 == val2;
			case BoolOpType.NotEqual:
				return val1 != val2;
			case BoolOpType.Greater:
				return val1 > val2;
			case BoolOpType.GreaterEqual:
				return val1 >= val2;
			case BoolOpType.Lesser:
				return val1 < val2;
			case BoolOpType.LesserEqual:
				return val1 <= val2;
			default:
				return true;
			}
		}
	}
}

[Serializable]
public class StarterPackData
{
	public string id;
	public int tier;

	public bool needsCarFromCurrentTier;
	public bool playerHasEndlessEnergy;
	public bool needsCashSpent;
	public float needsCashSpentMoreThanAmount;

	public string carId;

	public CurrencyPack currency1;
	public CurrencyPack currency2;
    public bool hasUnlimitedFuel;

	public int discountPercent;
	public float referenceCost;
	public int time;

	public bool HasCar()
	{
		return !String.IsNullOrEmpty(carId);
	}

    public bool HasUnlimitedFuel()
    {
        return hasUnlimitedFuel;
    }

	/// <summary>
	/// A currency pack counts only when it exists and has a non-empty picId; its amount is not
	/// checked.
	/// </summary>
	public bool HasCurrency1()
	{
		return currency1 != null && !String.IsNullOrEmpty(currency1.picId);
	}

	public bool HasCurrency2()
	{
		return currency2 != null && !String.IsNullOrEmpty(currency2.picId);
	}

	/// <summary>
	/// The pack counts as consumable only when it gives neither a car nor unlimited fuel.
	/// </summary>
	public bool IsConsumable()
	{
        return !HasCar() && !HasUnlimitedFuel();
	}

	[Serializable]
	public class CurrencyPack
	{
		public string picId;
		public CurrencyType type;
		public int amount;
		public int betterOfferAmount;

		public int GetAmount(bool betterOffer)
		{
			return betterOffer ? betterOfferAmount : amount;
		}

		/// <summary>
		/// Every type other than Cash becomes a premium reward. The base amount is used, never
		/// betterOfferAmount.
		/// </summary>
		public Reward GetReward()
		{
			return type == CurrencyType.Cash
				? Reward.WithCash(amount)
				: Reward.WithPremium(amount);
		}
	}
}
