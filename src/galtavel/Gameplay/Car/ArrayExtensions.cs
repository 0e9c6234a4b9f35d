/*
 * Helpers for arrays and lists: counting from an index, predicate checks, one-to-one mapping,
 * searching, shuffling and picking a random element. Most of them forward to Array or List
 * methods, and the randomness comes from UnityEngine.Random. Count and TrueForAll are plain static
 * methods, while the rest are extension methods.
 */
using System;
using System.Collections.Generic;

public static class ArrayExtensions
{
    /// <summary>
    /// Counts matches from startIndex to the end. A startIndex at or past Length gives 0, a
    /// negative one throws IndexOutOfRangeException, and a null array throws on Length.
    /// </summary>
    public static int Count<T>(T[] array, Predicate<T> match, int startIndex)
    {
        int count = 0;
        for (int i = startIndex; i < array.Length; i++) {
            if (match(array[i]))
                count++;
        }
        return count;
    }

    public static bool TrueForAll<T>(T[] array, Predicate<T> match)
    {
        return Array.TrueForAll(array, match);
    }

    /// <summary>
    /// Works on a null reference, because an extension method is a static call and needs no
    /// instance.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

    /// <summary>
    /// Maps each element through selector into a new array of the same length; no element is
    /// dropped.
    /// </summary>
    public static R[] GetFilteredArray<T, R>(this T[] array, Func<T, R> selector)
    {
        R[] result = new R[array.Length];
        for (int i = 0; i < array.Length; i++) {
            result[i] = selector(array[i]);
        }
        return result;
    }

    public static List<R> GetFilteredList<T, R>(this List<T> list, Func<T, R> selector)
    {
        // Also a one-to-one map, made through ConvertAll into a new list of the same length.
        return list.ConvertAll(item => selector(item));
    }

    public static T Find<T>(this T[] array, Predicate<T> match)
    {
        return Array.Find(array, match);
    }

    public static T[] FindAll<T>(this T[] array, Predicate<T> match)
    {
        return Array.FindAll(array, match);
    }

    // Fisher-Yates
    public static void Shuffle<T>(this IList<T> list)
    {
        // Walks from the end to index 1. Int Random.Range excludes its max, so i + 1 lets j equal
        // i, and each permutation is equally likely.
        for (int i = list.Count - 1; i > 0; i--) {
            int j = UnityEngine.Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }

    public static T GetRandom<T>(this IList<T> list)
    {
        // The int Range call excludes its max, so the index runs from 0 to Count-1. On an empty
        // list Range(0, 0) returns 0, and indexing then throws.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
