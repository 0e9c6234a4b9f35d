/*
 * Small numeric and string helpers: unclamped interpolation, progress and wrap-around arithmetic
 * on integer ranges, and conversion between separated text and int arrays or key=value
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Helper
{
    public static float ULerp(float from, float to, float t)
    {
        // t is not clamped, so from 0 to 10 with t 1.5 gives 15.
        return from + (to - from) * t;
    }

    public static float ProgressWithinBounds(int value, int min, int max)
    {
        // The division is done in float, so value 15 in 10..20 gives 0.5; values outside the range
        // clamp to 0 or 1.
        return Mathf.Clamp01((float)(value - min) / (max - min));
    }

    // Wraps value into min..max (both included)
    public static int ClampRepeat(int value, int min, int max)
    {
        int range = max - min + 1;
        // C# % keeps the sign of the dividend, hence the correction: value -1 in 0..4 gives range
        // 5, offset -1 becomes 4, result 4; value 7 in 2..4 gives offset 2, result 4.
        int offset = (value - min) % range;
        if (offset < 0)
            offset += range;
        return min + offset;
    }

    // Steps between a and b on a cycle of the indices 0..maxIndex
    public static int CyclicDistance(int a, int b, int maxIndex)
    {
        int length = maxIndex + 1;
        int distance = Math.Abs(a - b) % length;
        // Takes the shorter way round: a 1, b 9, maxIndex 9 gives length 10, distance 8, result
        // min(8, 2) = 2.
        return Math.Min(distance, length - distance);
    }

    public static int[] ParseStringToIntArray(string text, char separator)
    {
        // Empty entries are dropped, so "1,,2," gives [1, 2]; int.Parse throws on any part that is
        // not a whole number.
        string[] parts = text.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            result[i] = int.Parse(parts[i].Trim());
        return result;
    }

    public static string DictionaryToString(Dictionary<string, string> dictionary, char separator)
    {
        var sb = new StringBuilder();
        foreach (var pair in dictionary) {
            // The separator goes only between pairs, in the dictionary's enumeration order; keys
            // and values are written as they are.
            if (sb.Length > 0)
                sb.Append(separator);
            sb.Append(pair.Key).Append('=').Append(pair.Value);
        }
        return sb.ToString();
    }

    public static Dictionary<string, string> ParseStringToDictionary(string text, char separator)
    {
        var dictionary = new Dictionary<string, string>();
        foreach (string entry in text.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)) {
            // Splitting at the first '=' keeps any later '=' in the value; entries without '=' or
            // starting with it are skipped, and a repeated key keeps its last value.
            int equals = entry.IndexOf('=');
            if (equals > 0)
                dictionary[entry.Substring(0, equals)] = entry.Substring(equals + 1);
        }
        return dictionary;
    }
}
