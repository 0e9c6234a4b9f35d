/*
 * Key-value string store saved as one JSON object under a single prefs key. Load reads it during
 * Init; SetString updates memory and schedules a save SaveDelay seconds later, so writes within
 * that second are folded into one. A pending save is flushed at once when the app pauses or quits.
 */
using System.Collections.Generic;
using MIVEFEN.LitJson;

public class SaveManager : MonoSingleton<SaveManager>
{
    private const string PrefsKey = "Main";
    private const float SaveDelay = 1f;

    private Dictionary<string, string> entries = new Dictionary<string, string>();

    protected override void Init()
    {
        base.Init();
        // Parenting under the persistent anchor lets the manager survive scene loads.
        SetParent(PersistentAnchor.Get());
        Load();
    }

    public void Load()
    {
        string json = DistributedPrefs.GetString(PrefsKey);
        // A missing or empty stored value starts an empty dictionary.
        entries = string.IsNullOrEmpty(json) ? new Dictionary<string, string>() : JsonMapper.ToObject<Dictionary<string, string>>(json);
    }

    public string GetString(string key)
    {
        string value;
        // A missing key returns an empty string rather than null.
        return entries.TryGetValue(key, out value) ? value : string.Empty;
    }

    public void SetString(string key, string value)
    {
        entries[key] = value;
        ForceDelayedSave();
    }

    public void ForceDelayedSave()
    {
        // While a save is pending no new one is scheduled: five SetString calls within a second
        // produce a single write.
        if (!IsInvoking("Save"))
            Invoke("Save", SaveDelay);
    }

    private void Save()
    {
        // Cancelling first keeps a flush from pause or quit from writing again when the timer
        // fires.
        CancelInvoke("Save");
        DistributedPrefs.SetString(PrefsKey, JsonMapper.ToJson(entries));
        DistributedPrefs.Save();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused && IsInvoking("Save"))
            Save();
    }

    private void OnApplicationQuit()
    {
        if (IsInvoking("Save"))
            Save();
    }
}
