using System.Collections.Generic;

public static class ListExtensions
{
    public static void RemoveRange<T>(this List<T> list, IEnumerable<T> items)
    {
        foreach (T item in items)
            list.Remove(item);
    }
}
