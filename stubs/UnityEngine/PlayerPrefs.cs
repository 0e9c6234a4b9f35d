// Stand-in for UnityEngine.PlayerPrefs: kept in playerprefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var buffer = new MemoryStream();
            using (var w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in Values)
                {
                    w.WriteStartObject(pair.Key);
                    if (pair.Value is int) w.WriteNumber("int", (int)pair.Value);
                    else if (pair.Value is float) w.WriteString("float", ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
                    else w.WriteString("string", (string)pair.Value);
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            File.WriteAllBytes(FilePath, buffer.ToArray());
        }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            string file = FilePath;
            if (!File.Exists(file)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(file)))
                foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
                    foreach (JsonProperty typed in entry.Value.EnumerateObject())
                    {
                        if (typed.Name == "int") values[entry.Name] = typed.Value.GetInt32();
                        else if (typed.Name == "float") values[entry.Name] = float.Parse(typed.Value.GetString(), CultureInfo.InvariantCulture);
                        else values[entry.Name] = typed.Value.GetString();
                    }
        }
    }
}
