/*
 * Math helpers on FInt: lerp, clamped inverse lerp, clamping and a table-based sine. Sin uses a
 * 91-entry table of whole-degree sines, built once when the type initializes. It folds any angle
 * into 0..90 degrees and interpolates linearly between neighbouring degrees with FInt raw
 * arithmetic.
 */
using System;

public static class MathFInt
{
    public static readonly FInt Rad2Deg = FInt.Create(180.0 / Math.PI);

    // sin of each whole degree from 0 to 90, in FInt raw units
    private static readonly long[] sinTable = BuildSinTable();

    private static long[] BuildSinTable()
    {
        // 91 entries cover 0 through 90 inclusive, so every index up to 89 has a next entry to
        // interpolate toward.
        var table = new long[91];
        for (int i = 0; i <= 90; i++)
            table[i] = FInt.Create(Math.Sin(i * Math.PI / 180.0)).RawValue;
        return table;
    }

    public static FInt Lerp(FInt from, FInt to, FInt t)
    {
        // t is not clamped, so values outside 0..1 extrapolate: from 0 to 10 at t 1.5 gives 15.
        return from + (to - from) * t;
    }

    // Where value lies between min and max, clamped to 0..1
    public static FInt ClampedILerp(FInt value, FInt min, FInt max)
    {
        // Equal bounds would divide by zero, so 0 is returned instead. For example, value 7 with
        // min 5 and max 10 gives 2/5 = 0.4, and reversed bounds (min 10, max 5) give 0.6.
        if (max == min)
            return FInt.ZeroF;
        return Clamp((value - min) / (max - min), FInt.ZeroF, FInt.OneF);
    }

    public static FInt Clamp(FInt value, FInt min, FInt max)
    {
        // Assumes min <= max; otherwise a value below min returns min before max is ever checked.
        if (value < min)
            return min;
        if (value > max)
            return max;
        return value;
    }

    public static FInt Clamp(FInt value, int min, int max)
    {
        return Clamp(value, (FInt)min, (FInt)max);
    }

    // Sine of an angle in degrees
    public static FInt Sin(FInt degrees)
    {
        long full = 360L * FInt.One;
        // C# % keeps the sign of the dividend, so negative angles are shifted up a turn: -30°
        // becomes 330°.
        long raw = degrees.RawValue % full;
        if (raw < 0)
            raw += full;

        // The second half turn uses sin(x) = -sin(x - 180), and then sin(x) = sin(180 - x) folds
        // 90..180 down to 0..90; so 200° becomes 20° with the sign flipped, and 120° becomes 60°.
        bool negative = raw >= 180L * FInt.One;
        if (negative)
            raw -= 180L * FInt.One;
        if (raw > 90L * FInt.One)
            raw = 180L * FInt.One - raw;

        // The whole degree indexes the table and the low 20 bits are the fraction; 30.5° gives
        // index 30 and frac 524,288, which lands halfway between sin 30° and sin 31°.
        int index = (int)(raw >> FInt.ShiftAmount);
        long frac = raw & (FInt.One - 1);
        long value = sinTable[index];
        // Only exactly 90° reaches index 90, because the fold keeps raw at or below 90 degrees,
        // and there frac is 0, so no next entry is needed.
        if (index < 90)
            value += ((sinTable[index + 1] - value) * frac) >> FInt.ShiftAmount;

        return FInt.FromRaw(negative ? -value : value);
    }
}
