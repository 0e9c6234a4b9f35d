// How rare a lootbox drop is; the same values as SubPartRarity, which a sub-part drop is cast to.
public enum LootboxDropRarity
{
    None,
    Common,
    Uncommon,
    Rare,
    Epic
}
