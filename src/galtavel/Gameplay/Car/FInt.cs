using System;
using System.Globalization;

// Fixed-point number (20 fractional bits) that keeps the race simulation deterministic on every device.
[Serializable]
public struct FInt : IComparable<FInt>
{
    public const int ShiftAmount = 20;
    /// <summary>
    /// One in raw units; for example, 1.5 is stored as 1,572,864.
    /// </summary>
    public const long One = 1L << ShiftAmount;

    /// <summary>
    /// Public and mutable, so writing it directly sets the value in raw units.
    /// </summary>
    public long RawValue;

    public static readonly FInt ZeroF = FromRaw(0);
    public static readonly FInt OneF = FromRaw(One);

    public static FInt FromRaw(long rawValue)
    {
        FInt f;
        f.RawValue = rawValue;
        return f;
    }

    public static FInt Create(double value)
    {
        // Rounds to the nearest raw unit, with halves going to even: 0.1 becomes 104,857.6 and is
        // stored as 104,858. Values beyond about ±8.8e12 do not fit in the long.
        return FromRaw((long)Math.Round(value * One));
    }

    public static FInt Create(float value)
    {
        return Create((double)value);
    }

    public static bool TryParse(string text, out FInt result)
    {
        double value;
        // Parses with the invariant culture and without thousands separators, so "1.5" works and
        // "1,5" fails; on failure the result is zero and the method returns false.
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
            result = Create(value);
            return true;
        }
        result = ZeroF;
        return false;
    }

    /// <summary>
    /// The arithmetic shift rounds toward negative infinity, so -1.5 (raw -1,572,864) gives -2, not
    /// -1. Results outside the int range lose their high bits in the cast.
    /// </summary>
    public int IntValue { get { return (int)(RawValue >> ShiftAmount); } }

    public int ToInt() { return IntValue; }
    public float ToFloat() { return (float)ToDouble(); }
    /// <summary>
    /// Dividing by a power of two is exact, and precision is lost only for raw values beyond 2^53.
    /// </summary>
    public double ToDouble() { return (double)RawValue / One; }

    /// <summary>
    /// The int is widened to long before the shift, so every int fits, with at most 2^51 raw.
    /// </summary>
    public static explicit operator FInt(int value) { return FromRaw((long)value << ShiftAmount); }
    public static explicit operator int(FInt value) { return value.IntValue; }

    /// <summary>
    /// Addition and subtraction work on the raw values directly and wrap on overflow in the default
    /// unchecked context.
    /// </summary>
    public static FInt operator +(FInt a, FInt b) { return FromRaw(a.RawValue + b.RawValue); }
    public static FInt operator -(FInt a, FInt b) { return FromRaw(a.RawValue - b.RawValue); }
    /// <summary>
    /// The raw product has 40 fractional bits and is shifted back to 20, so 1.5 × 2 gives 3,145,728
    /// = 3.0. The product overflows once the real result passes 2^23 ≈ 8.4 million.
    /// </summary>
    public static FInt operator *(FInt a, FInt b) { return FromRaw((a.RawValue * b.RawValue) >> ShiftAmount); }
    /// <summary>
    /// The dividend is shifted first so that the quotient keeps 20 fractional bits: 1/3 gives raw
    /// 349,525 ≈ 0.33333. This overflows once |a| passes 2^23, truncates toward zero, and a zero b
    /// throws DivideByZeroException.
    /// </summary>
    public static FInt operator /(FInt a, FInt b) { return FromRaw((a.RawValue << ShiftAmount) / b.RawValue); }

    public static FInt operator +(FInt a, int b) { return a + (FInt)b; }
    public static FInt operator -(FInt a, int b) { return a - (FInt)b; }
    public static FInt operator -(int a, FInt b) { return (FInt)a - b; }
    /// <summary>
    /// Multiplying by an int scales the raw value directly with no shift, so the result is exact
    /// apart from overflow.
    /// </summary>
    public static FInt operator *(FInt a, int b) { return FromRaw(a.RawValue * b); }
    public static FInt operator *(int a, FInt b) { return FromRaw(a * b.RawValue); }
    /// <summary>
    /// Truncates toward zero, unlike the flooring shift in IntValue; a zero b throws
    /// DivideByZeroException.
    /// </summary>
    public static FInt operator /(FInt a, int b) { return FromRaw(a.RawValue / b); }
    /// <summary>
    /// The int is converted first, so this has the same overflow limit as FInt / FInt.
    /// </summary>
    public static FInt operator /(int a, FInt b) { return (FInt)a / b; }

    public static bool operator ==(FInt a, FInt b) { return a.RawValue == b.RawValue; }
    public static bool operator !=(FInt a, FInt b) { return a.RawValue != b.RawValue; }
    public static bool operator <(FInt a, FInt b) { return a.RawValue < b.RawValue; }
    public static bool operator >(FInt a, FInt b) { return a.RawValue > b.RawValue; }
    public static bool operator <=(FInt a, FInt b) { return a.RawValue <= b.RawValue; }
    public static bool operator >=(FInt a, FInt b) { return a.RawValue >= b.RawValue; }

    /// <summary>
    /// The int is converted to FInt first, so 2.5 &gt; 2 compares 2,621,440 with 2,097,152.
    /// </summary>
    public static bool operator ==(FInt a, int b) { return a == (FInt)b; }
    public static bool operator !=(FInt a, int b) { return a != (FInt)b; }
    public static bool operator <(FInt a, int b) { return a < (FInt)b; }
    public static bool operator >(FInt a, int b) { return a > (FInt)b; }
    public static bool operator <=(FInt a, int b) { return a <= (FInt)b; }
    public static bool operator >=(FInt a, int b) { return a >= (FInt)b; }

    public int CompareTo(FInt other) { return RawValue.CompareTo(other.RawValue); }
    /// <summary>
    /// Equals, GetHashCode and CompareTo all use RawValue, matching ==, so an FInt behaves
    /// consistently as a dictionary key and when sorting.
    /// </summary>
    public override bool Equals(object obj) { return obj is FInt && ((FInt)obj).RawValue == RawValue; }
    public override int GetHashCode() { return RawValue.GetHashCode(); }
    /// <summary>
    /// Formats through double with the invariant culture, so the decimal separator is always a dot,
    /// as in "0.5".
    /// </summary>
    public override string ToString() { return ToDouble().ToString(CultureInfo.InvariantCulture); }
}
