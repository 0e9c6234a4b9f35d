/*
 * Reads and writes the game's saved data in the playerprefs.json file of a save folder. Each pref
 * is an object whose "string" field holds the value. The "Main" pref is itself a JSON text whose
 * entries are further JSON texts. EditEntry therefore parses both levels, applies the edit,
 * serializes both back and writes the whole file.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;

public static class SaveFile
{
    private static string PrefsFile(string saveFolder)
    {
        return Path.Combine(saveFolder, "playerprefs.json");
    }

    public static string Pref(string saveFolder, string key)
    {
        return (string)JsonNode.Parse(File.ReadAllText(PrefsFile(saveFolder)))[key]["string"];
    }

    public static void SetPref(string saveFolder, string key, string value)
    {
        JsonNode prefs = JsonNode.Parse(File.ReadAllText(PrefsFile(saveFolder)));
        // Replaces only this key's object; every other pref in the file is written back as read.
        prefs[key] = new JsonObject { ["string"] = value };
        File.WriteAllText(PrefsFile(saveFolder), prefs.ToJsonString());
    }

    public static string Entry(string saveFolder, string key)
    {
        return (string)JsonNode.Parse(Pref(saveFolder, "Main"))[key];
    }

    public static void EditEntry(string saveFolder, string key, Action<JsonNode> edit)
    {
        JsonNode main = JsonNode.Parse(Pref(saveFolder, "Main"));
        JsonNode entry = JsonNode.Parse((string)main[key]);
        edit(entry);
        // The edited entry is stored back as a JSON string, matching how Entry reads it.
        main[key] = entry.ToJsonString();
        SetPref(saveFolder, "Main", main.ToJsonString());
    }
}
