/*
 * Renders a nested string-keyed dictionary as indented readable text, not as JSON. Nested
 * dictionaries recurse with one extra tab added in front of the prefix. Lists print inline as
 * comma-separated items, and any other value prints through its string form.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class JSONPrinter
{
    public static string Print(Dictionary<string, object> dictionary)
    {
        return Print(dictionary, string.Empty);
    }

    public static string Print(Dictionary<string, object> dictionary, string startGizmo)
    {
        string printed = string.Empty;

        foreach (KeyValuePair<string, object> keyValue in dictionary)
        {
            if (keyValue.Value is Dictionary<string, object>)
            {
                // Child lines get the tab-extended prefix, while the closing parenthesis uses this
                // level's prefix, so it lines up with the key.
                printed += startGizmo + " " + keyValue.Key + " => dict(\n" + Print(keyValue.Value as Dictionary<string, object>, "\t" + startGizmo) + startGizmo + ")\n";
            }
            else if (keyValue.Value is IList)
            {
                printed += startGizmo + " " + keyValue.Key + " => array(";
                IList array = keyValue.Value as IList;
                if (array.Count > 0)
                {
                    // Stops one short so the last item is written without a trailing comma; a list
                    // of 1, 2, 3 prints as array(1,2,3).
                    for (int i = 0; i < array.Count - 1; i++)
                    {
                        printed += array[i] + ",";
                    }
                    printed += array[array.Count - 1] + ")\n";
                }
                else
                {
                    printed += ")\n";
                }
            }
            else
            {
                printed += startGizmo + " " + keyValue.Key + " => " + keyValue.Value + "\n";
            }
        }

        return printed;
    }
}
