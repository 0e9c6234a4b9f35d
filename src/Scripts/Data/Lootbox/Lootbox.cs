using System;
using UnityEngine;

#region Lootbox runtime drop data

[Serializable]
public class LootboxDrop {
    public LootboxDropType type;
    public string id;
    public int quantity;
    public LootboxDropRarity rarity;
    public Source source;
    public int typeRoll;
    public int detailRoll;
    public int detailBaseRoll;
    public int detailBonus;
    public int detail2Roll;

    public override string ToString() {
        // The detail roll prints as base, signed bonus and total. For example, base 40 and bonus 5
        // give "40+5=45", and bonus -5 gives "40-5=35", because a negative bonus carries its own
        // minus sign.
        return string.Format("Type: {0}, Id: {1}, Quantity: {2}, Rarity: {3}, TypeRoll: {4}, DetailRoll: {5}, Detail2Roll: {6}, Source: {7}",
                             type, id, quantity, rarity, typeRoll, detailBaseRoll + (detailBonus >= 0 ? "+" : string.Empty) + detailBonus + "=" + detailRoll, detail2Roll, source);
    }

    public enum Source { Base, Fixed, Improved };    // For analytics
}
#endregion

#region Lootbox drop types and data

[Serializable]
public class LootboxBlueprintDropData {
    public int tier;
    public int blueprintId;
    public int threshold;
}
[Serializable]
public class LootboxCurrencyDropData {
    public int tier;
    public CurrencyType currencyType;
    public LootboxDropRarity rarity;
    public int threshold;
    public int quantity;
}
[Serializable]
public class LootboxSubPartTierDropData {
    public int tier;
    public LootboxDropRarity rarity;
    public int threshold;	                    // How big of a chance in a hundred it has to land in this tier
}
[Serializable]
public class LootboxSubPartTypeDropData {
    public SubPartType type;
    public LootboxDropRarity rarity;
    public int threshold;	                    // How big of a chance in a hundred it has to land in this tier
}
#endregion

#region Lootbox shop data

[Serializable]
public class LootboxData {
    public enum ShopOfferType { None, MostPopular, BestLoot, };

    public string id;
    public string name;
    public int spriteId;
    public string colorHex = "ffffff";

    public LootboxPurchaseCurrency reqCurrencyType;
    public int[] reqCurrencyPerTier = new int[0];
    public int shopOrder = -1;                                      // The order of display in the shop

    public int basicDropCount;
    public int improvedDropCount;                                   // The amount of times to roll for improved random drop rates on boxes that are upgradeable
    public int dropBonus;                                           // The threshold bonus for improved random drop rates
    public int softCurrencyChance;
    public int premiumCurrencyChance;
    public int subPartChance;
    public int blueprintChance;
    public int fixedDropCount;                                      // The amount of fixed garage drops
    public int[] fixedSoftCurrencyDrops;
    public int[] fixedPremiumCurrencyDrops;
    public SubPartDrop[] fixedSubPartDrops;
    public int[] fixedBlueprintDrops;
    public int guaranteedRareCount;                                                  // How many rare sub-parts guaranteed
    public int guaranteedEpicCount;                                                  // How many epic sub-parts guaranteed
    public ShopOfferType offerType;

    #region Serialized classes
    [Serializable]
    public class SubPartDrop {
        public int rarity;
        public int type;
        public int tier;

        public SubPartDrop() { }
        public SubPartDrop(int rarity, int type, int tier) {
            this.rarity = rarity; this.type = type; this.tier = tier;
        }
    }
    #endregion

    #region Helper methods
    /// <summary>
    /// Tier is 1-based and is clamped into the price array, so tier 0 or below pays the first entry
    /// and tiers past the end reuse the last. For example, prices {100, 200, 300} at tier 5 cost
    /// 300. An empty array costs 0.
    /// </summary>
    public int GetCost(int tier) {
        return reqCurrencyPerTier.Length > 0 ? reqCurrencyPerTier[Mathf.Clamp(tier - 1, 0, reqCurrencyPerTier.Length - 1)] : 0;
    }
    /// <summary>
    /// Both conditions must hold. A shopOrder left at its default of -1 hides the box, and so does
    /// Unbuyable, whatever the order.
    /// </summary>
    public bool VisibleInShop() {
        return shopOrder != -1 && reqCurrencyType != LootboxPurchaseCurrency.Unbuyable;
    }
    /// <summary>
    /// Only boxes with at least one improved roll count as improvable; dropBonus alone doesn't make
    /// a box improvable.
    /// </summary>
    public bool IsImprovable() {
        return improvedDropCount > 0;
    }
    #endregion
}
#endregion
