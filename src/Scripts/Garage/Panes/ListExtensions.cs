using System.Collections.Generic;

public static class ListExtensions
{
    // Removes each of the items from the list (the first occurrence of each).
    public static void RemoveRange<T>(this List<T> list, IEnumerable<T> items)
    {
        foreach (T item in items)
            list.Remove(item);
    }
}
