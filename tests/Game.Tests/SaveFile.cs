using System.IO;
using System.Text.Json;

// The save the game wrote: an entry of the game's save record (SaveManager's "Main") in PlayerPrefs' file.
public static class SaveFile
{
    public static string Entry(string saveFolder, string key)
    {
        using (var prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(saveFolder, "playerprefs.json")))) {
            string main = prefs.RootElement.GetProperty("Main").GetProperty("string").GetString();
            using (var entries = JsonDocument.Parse(main))
                return entries.RootElement.GetProperty(key).GetString();
        }
    }
}
