/// <summary>
/// Serializable sub-part with tier, type, rarity, a bonus value and sale data. GetStats puts the
/// bonus into the StatGroup slot for its type, giving empty stats for Locked or unknown types, and
/// GenerateInvId builds an inventory id from tier, type and rarity.
/// </summary>
[System.Serializable]
public class SubPart
{
    public int id;
    public int tier;
    public SubPartType type;
    public SubPartRarity rarity;
    public int bonus;
    public int rating;
    public int sellPriceSoft;
    public string invId;

    public const int NullPartId = 0;
    public const int MaxSlot = 4;

    public bool IsValid()
    {
        return id != NullPartId;
    }

    public StatGroup GetStats()
    {
        switch (this.type)
        {
            case SubPartType.Locked: return new StatGroup();
            case SubPartType.Power: return new StatGroup(bonus, 0, 0, 0, 0, 0);
            case SubPartType.Weight: return new StatGroup(0, bonus, 0, 0, 0, 0);
            case SubPartType.Grip: return new StatGroup(0, 0, bonus, 0, 0, 0);
            case SubPartType.Gearbox: return new StatGroup(0, 0, 0, bonus, 0, 0);
            // NitroPower fills the sixth slot; no type here sets the fifth.
            case SubPartType.NitroPower: return new StatGroup(0, 0, 0, 0, 0, bonus);
            default: return new StatGroup();
        }
    }

    public static string GenerateInvId(SubPart subPart)
    {
        // Example: tier 2, type 3, rarity 1 gives "sp_2_3_1".
        return "sp_" + subPart.tier + "_" + ((int)subPart.type) + "_" + ((int)subPart.rarity);
    }
}
