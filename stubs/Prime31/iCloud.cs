// Stand-in for the iCloud key/value store plugin (iCloudBinding, iCloudEvents): kept in memory.
using System;
using System.Collections.Generic;

public static class iCloudEvents
{
    public static event Action<string> changedKeysEvent;
    public static event Action<bool> useICloudResponse;

    internal static void Answer(bool useICloud) { if (useICloudResponse != null) useICloudResponse(useICloud); }
}

public static class iCloudBinding
{
    static readonly Dictionary<string, object> store = new Dictionary<string, object>();

    /// <summary>
    /// The store lives only in memory and empties when the host resets, whereas iCloud's key-value
    /// store persists and syncs.
    /// </summary>
    static iCloudBinding() { StandIn.Host.Resetting += store.Clear; }

    public static void Init() { }

    public static void UseICloudPrompt() { StandIn.SdkCallbacks.Post(() => iCloudEvents.Answer(true)); }

    public static void SetInt(string key, int value) { store[key] = value; }

    public static void SetFloat(string key, float value) { store[key] = value; }

    public static int GetInt(string key, int defaultValue)
    {
        object v;
        if (!store.TryGetValue(key, out v)) return defaultValue;
        return v is int ? (int)v : (int)(float)v;
    }

    public static float GetFloat(string key, float defaultValue)
    {
        object v;
        if (!store.TryGetValue(key, out v)) return defaultValue;
        return v is float ? (float)v : (int)v;
    }

    public static bool HasKey(string key) { return store.ContainsKey(key); }

    public static void DeleteKey(string key) { store.Remove(key); }

    public static void DeleteAll() { store.Clear(); }
}
