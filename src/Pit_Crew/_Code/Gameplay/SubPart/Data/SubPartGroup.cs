/// <summary>
/// Packs the rarity of up to five slots per upgrade type into one int field per type, one decimal
/// digit per slot, with slot 0 in the ones digit. GetPartRarity reads a slot's digit and
/// SetPartRarity clears and rewrites it, both going through GetRawVal and SetRawVal to pick the
/// field for an UpgradeType. Clone gives an independent copy and GetMax builds a group with rarity
/// 4 in slots 0 to 3.
/// </summary>
[System.Serializable]
public class SubPartGroup
{

    #region Members

    public int engine;
    public int turbo;
    public int intake;
    public int nitro;
    public int body;
    public int tires;
    public int gearbox;

    /// <summary>
    /// Place value of each slot, indexed by slot 0 to 4.
    /// </summary>
    private static readonly int[] slotMults = { 1, 10, 100, 1000, 10000 };
    #endregion



    #region Public methods

    public SubPartRarity GetPartRarity(UpgradeType type, int slot) {

        // Each slot is one decimal digit of the raw value, holding that slot's rarity

        if(slot > 4 || slot < 0) {
            return SubPartRarity.None;
        }

        int val = GetRawVal(type);
        // Example: engine 3120 and slot 1 give 3120 / 10 = 312, then 312 % 10 = 2.
        return (SubPartRarity)((val / slotMults[slot]) % 10);
    }

    public void SetPartRarity(UpgradeType type, int slot, SubPartRarity rarity) {
    
        if (slot > 4 || slot < 0) {
            return;
        }

        int val = GetRawVal(type);
        int mult = slotMults[slot];
        if (val >= mult) { // Only clear the slot's digit if the value reaches it
            int truncatedVal = ((val / mult) % 10) * mult; // Current digit of the slot, multiplied back to its place value
            // Example: val 3120 and slot 1 give truncatedVal 20 and val 3100; adding rarity 4 then
            // yields 3140.
            val -= truncatedVal;
        }

        // The rarity must be 0 to 9, or it carries into the next slot's digit.
        val += (int)rarity * mult;

        SetRawVal(type, val);
    }

    /// <summary>
    /// Types without a case read as 0, so every slot of them reports rarity 0.
    /// </summary>
    private int GetRawVal(UpgradeType type) {

        switch (type) {
            case UpgradeType.Engine:	return engine;
            case UpgradeType.Turbo:		return turbo;
            case UpgradeType.Intake:	return intake;
            case UpgradeType.Nitro:		return nitro;
            case UpgradeType.Body:		return body;
            case UpgradeType.Tires:		return tires;
            case UpgradeType.Gearbox:	return gearbox;
            default:					return 0;
        }
    }

    /// <summary>
    /// Writes for types without a case are dropped.
    /// </summary>
    private void SetRawVal(UpgradeType type, int val) {

        switch (type) {
            case UpgradeType.Engine:	engine = val;	break;
            case UpgradeType.Turbo:		turbo = val;	break;
            case UpgradeType.Intake:	intake = val;	break;
            case UpgradeType.Nitro:		nitro = val;	break;
            case UpgradeType.Body:		body = val;		break;
            case UpgradeType.Tires:		tires = val;	break;
            case UpgradeType.Gearbox:	gearbox = val;	break;
            default:break;
        }
    }

    public SubPartGroup Clone() {

        // All fields are ints, so the memberwise copy shares nothing with the original.
        return (SubPartGroup)this.MemberwiseClone();
    }

    public static SubPartGroup GetMax() {

        var group = new SubPartGroup();
        
        int mult = 4;
        // 4 + 40 + 400 + 4000 = 4444, leaving slot 4 at rarity 0.
        int max = mult + mult * 10 + mult * 100 + mult * 1000;
        group.engine = max;
        group.turbo = max;
        group.intake = max;
        group.nitro = max;
        group.body = max;
        group.tires = max;
        group.gearbox = max;

        return group;
    }

    #endregion



    private string GetTag(){

        return "[SubPartGroup] ";
    }
}
