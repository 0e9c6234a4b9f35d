/// <summary>
/// Builds localization ids from enum names lowercased with the invariant culture, e.g.
/// SubPartType.NitroPower gives subpart_type_nitropower.
/// </summary>
public static class LocalizationHelper
{
    public static string GetSubPartRarityId(SubPartRarity rarity)
    {
        return "subpart_rarity_" + rarity.ToString().ToLowerInvariant();
    }

    public static string GetSubPartTypeId(SubPartType type)
    {
        return "subpart_type_" + type.ToString().ToLowerInvariant();
    }
}
