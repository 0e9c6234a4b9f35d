/*
 * Six integer car stats bundled as a value type, with field-by-field addition and multiplication
 * by an integer for summing and scaling stat sets.
 */
using System;
using System.ComponentModel;

// A struct, so adding to a car's stats never changes the car's data.
[Serializable]
public struct StatGroup
{
    /// <summary>
    /// DefaultValue is metadata only; it does not set the field, which starts at zero as a struct
    /// member anyway.
    /// </summary>
    [DefaultValue(0)]
    public int power;
    [DefaultValue(0)]
    public int weight;
    [DefaultValue(0)]
    public int grip;
    [DefaultValue(0)]
    public int gearbox;
    [DefaultValue(0)]
    public int nitroTime;
    [DefaultValue(0)]
    public int nitroPower;

    public StatGroup(int power, int weight, int grip, int gearbox, int nitroTime, int nitroPower)
    {
        this.power = power;
        this.weight = weight;
        this.grip = grip;
        this.gearbox = gearbox;
        this.nitroTime = nitroTime;
        this.nitroPower = nitroPower;
    }

    public static StatGroup operator +(StatGroup a, StatGroup b)
    {
        // Each field is added to its counterpart, e.g. power 100 plus power 20 gives power 120.
        return new StatGroup(a.power + b.power, a.weight + b.weight, a.grip + b.grip, a.gearbox + b.gearbox, a.nitroTime + b.nitroTime, a.nitroPower + b.nitroPower);
    }

    public static StatGroup operator *(StatGroup a, int m)
    {
        // Every field is scaled, e.g. grip 3 times 4 gives 12; multiplying by 0 zeroes the whole
        // group.
        return new StatGroup(a.power * m, a.weight * m, a.grip * m, a.gearbox * m, a.nitroTime * m, a.nitroPower * m);
    }

    public override string ToString()
    {
        return string.Format("[StatGroup: power={0}, weight={1}, grip={2}, gearbox={3}, nitroTime={4}, nitroPower={5}]", power, weight, grip, gearbox, nitroTime, nitroPower);
    }
}
