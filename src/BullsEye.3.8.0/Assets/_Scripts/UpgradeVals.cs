/*
 * Serializable value type holding seven upgrade levels, readable and writable by UpgradeType
 * through an indexer, with a sum, an all-maximum instance and two text forms.
 */
using System;

[Serializable]
public struct UpgradeVals
{
    /// <summary>
    /// Highest level per category; GetMax fills every field with it, giving a total of 35.
    /// </summary>
    public const int MaxLevel = 5;

    public int engine;
    public int turbo;
    public int intake;
    public int nitro;
    public int body;
    public int tires;
    public int gearbox;

    public UpgradeVals(int engine, int turbo, int intake, int nitro, int body, int tires, int gearbox)
    {
        this.engine = engine;
        this.turbo = turbo;
        this.intake = intake;
        this.nitro = nitro;
        this.body = body;
        this.tires = tires;
        this.gearbox = gearbox;
    }

    /// <summary>
    /// Each UpgradeType maps to its own field; a type not listed reads as 0 and writing to it does
    /// nothing.
    /// </summary>
    public int this[UpgradeType type]
    {
        get
        {
            switch (type) {
                case UpgradeType.Engine: return engine;
                case UpgradeType.Turbo: return turbo;
                case UpgradeType.Intake: return intake;
                case UpgradeType.Nitro: return nitro;
                case UpgradeType.Body: return body;
                case UpgradeType.Tires: return tires;
                case UpgradeType.Gearbox: return gearbox;
                default: return 0;
            }
        }
        // As this is a struct, setting through the indexer on a copy, such as a value read from a
        // property, changes only that copy.
        set
        {
            switch (type) {
                case UpgradeType.Engine: engine = value; break;
                case UpgradeType.Turbo: turbo = value; break;
                case UpgradeType.Intake: intake = value; break;
                case UpgradeType.Nitro: nitro = value; break;
                case UpgradeType.Body: body = value; break;
                case UpgradeType.Tires: tires = value; break;
                case UpgradeType.Gearbox: gearbox = value; break;
            }
        }
    }

    public int GetTotal()
    {
        return engine + turbo + intake + nitro + body + tires + gearbox;
    }

    public static UpgradeVals GetMax()
    {
        return new UpgradeVals(MaxLevel, MaxLevel, MaxLevel, MaxLevel, MaxLevel, MaxLevel, MaxLevel);
    }

    public string ToShortString()
    {
        // The leading empty string makes + concatenate rather than add, so levels 1, 2, 0, 5, 3,
        // 3, 4 give "1205334"; a level of 10 or more takes two digits, so positions no longer line
        // up with fields.
        return "" + engine + turbo + intake + nitro + body + tires + gearbox;
    }

    public override string ToString()
    {
        return string.Format("[UpgradeVals: engine={0}, turbo={1}, intake={2}, nitro={3}, body={4}, tires={5}, gearbox={6}]", engine, turbo, intake, nitro, body, tires, gearbox);
    }
}
