/// <summary>
/// Sub-part rarities; LocalizationHelper lowercases these names into ids such as
/// subpart_rarity_epic.
/// </summary>
public enum SubPartRarity
{
    None,
    Common,
    Uncommon,
    Rare,
    Epic
}
