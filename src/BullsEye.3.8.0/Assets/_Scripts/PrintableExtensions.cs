/*
 * Formats any sequence as bracketed, comma-separated item text, e.g. [1, 2, 3]; Vertical puts a
 * line break after each comma, and a null sequence or item prints as null.
 */
using System.Collections.Generic;

namespace Extensions.Printables
{
    public static class PrintableExtensions
    {
        public static string ToPrintableString<T>(this IEnumerable<T> items, PrintDir dir = PrintDir.Horizontal)
        {
            if (items == null)
                return "null";
            string separator = dir == PrintDir.Vertical ? ",\n" : ", ";
            var parts = new List<string>();
            foreach (T item in items)
                parts.Add(item == null ? "null" : item.ToString());
            return "[" + string.Join(separator, parts) + "]";
        }
    }
}
