/// <summary>
/// Drop rarity levels; None is zero and so is the default value.
/// </summary>
public enum LootboxDropRarity
{
    None,
    Common,
    Uncommon,
    Rare,
    Epic
}
