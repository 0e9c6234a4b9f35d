/*
 * Routes preference reads and writes either to iCloudBinding or to PlayerPrefs, depending on
 * useDistributedStorage. Init must run first: it restores the stored permission state, forces
 * distributed storage on, reloads any pending conflict save and subscribes to the changed-keys
 * event. Strings are handled differently from numbers. They are always kept in PlayerPrefs with a
 * PREFS_DATE timestamp and can be mirrored to a Google Drive snapshot. GetString then chooses
 * between the local value and the loaded snapshot by comparing timestamps and progress.
 * SaveConflictDetected records incoming data that holds a "Main" entry. AskForPermission and
 * PermissionResponse run the one-shot permission prompt and persist its answer.
 */
using UnityEngine;
using MIVEFEN.LitJson;
using System.Collections.Generic;
using System;

public static class DistributedPrefs
{
    /// <summary>
    /// Stored as an int under PrefsKey, so the order of these members fixes their saved values; an
    /// unset key reads as 0, which is NotAsked.
    /// </summary>
    private enum State
    {
        NotAsked, Asked, NotAllowed, Allowed
    }

    private const string PrefsKey = "DiPre";
    private const string ConflictPrefsKey = "SaveConflict";
    /// <summary>
    /// Set to Asked as soon as the prompt is shown; it is written to PlayerPrefs only when
    /// PermissionResponse arrives.
    /// </summary>
    private static State state = State.NotAsked;
    private static Action onPermissionReceived;

    public static bool Asked
    {
        get { return state != State.NotAsked; }
    }

    public static bool Allowed
    {
        get { return state == State.Allowed; }
    }

    /// <summary>
    /// Checked by every accessor to pick the backend; Init and an allowed PermissionResponse both
    /// set it to true.
    /// </summary>
    public static bool useDistributedStorage = true;
    /// <summary>
    /// JSON from the changed-keys event that contained a non-null "Main" entry; it is mirrored
    /// under ConflictPrefsKey so it survives a restart.
    /// </summary>
    public static string pendingSave;
    public static event System.Action SaveConflictEvent;
    /// <summary>
    /// Snapshot string that GetString may return instead of the local value; an empty value means
    /// no snapshot is loaded, and GetString then reads locally.
    /// </summary>
    public static string loadedAndSnapshot = String.Empty;

    public static void Init()
    {
        // GetInt returns 0 for a missing key, so a first run starts as NotAsked.
        state = (State)PlayerPrefs.GetInt(PrefsKey);

        useDistributedStorage = true;

        if (useDistributedStorage)
        {
            pendingSave = PlayerPrefs.GetString(ConflictPrefsKey);
            // Removing before adding keeps repeated Init calls from attaching the handler twice.
            iCloudEvents.changedKeysEvent -= SaveConflictDetected;
            iCloudEvents.changedKeysEvent += SaveConflictDetected;
            iCloudBinding.Init();

        }
    }

    public static void SetInt(string key, int value)
    {
        if (useDistributedStorage)
        {
            iCloudBinding.SetInt(key, value);
        }
        else
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    public static void SetFloat(string key, float value)
    {
        if (useDistributedStorage)
        {
            iCloudBinding.SetFloat(key, value);
        }
        else
        {
            PlayerPrefs.SetFloat(key, value);
        }
    }

    /// <summary>
    /// In distributed mode strings bypass iCloudBinding: they go to PlayerPrefs, and to a snapshot
    /// when Google Drive is on. PREFS_DATE is refreshed so GetString can compare the local copy
    /// with the snapshot's date.
    /// </summary>
    public static void SetString(string key, string value)
    {
        if (useDistributedStorage)
        {
            var data = System.Text.Encoding.UTF8.GetBytes(value);
            if (GameServices.useGoogleDrive)
                GameServices.SaveSnapshot(key, data);

            PlayerPrefs.SetString(key, value);

            // The epoch value is stored as text and parsed back with long.TryParse in GetString.
            PlayerPrefs.SetString("PREFS_DATE", Prime31.DateTimeExtensions.toEpochTime(System.DateTime.Now).ToString());
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    /// <summary>
    /// Treats the input as whole seconds since the Unix epoch in UTC.
    /// </summary>
    public static DateTime ToDateTimeFromEpoch(long intDate)
    {
        // A tick is 100 ns, so one second is 10,000,000 ticks; for example 86400 becomes
        // 864,000,000,000 ticks, one day past the epoch.
        long i = intDate * 10000000;
        return new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc).AddTicks(i);
    }

    public static void DeleteKey(string key)
    {
        if (useDistributedStorage)
        {
            iCloudBinding.DeleteKey(key);
        }
        else
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    public static void DeleteAll()
    {
        if (useDistributedStorage)
        {
            iCloudBinding.DeleteAll();
        }
        else
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public static bool HasKey(string key)
    {
        if (useDistributedStorage)
        {
            return iCloudBinding.HasKey(key);
        }
        else
        {
            return PlayerPrefs.HasKey(key);
        }
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (useDistributedStorage)
        {
            return iCloudBinding.GetInt(key, defaultValue);
        }
        else
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        if (useDistributedStorage)
        {
            return iCloudBinding.GetFloat(key, defaultValue);
        }
        else
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }
    }

    /// <summary>
    /// Only the distributed mode with Google Drive on can return something other than PlayerPrefs.
    /// When the snapshot wins, the same loadedAndSnapshot string is returned whatever key was
    /// requested.
    /// </summary>
    public static string GetString(string key, string defaultValue = "")
    {
        if (useDistributedStorage)
        {
            if (GameServices.useGoogleDrive)
            {
                var currentDate = Prime31.DateTimeExtensions.toEpochTime(System.DateTime.Now).ToString();
                // A missing date falls back to the current time. If both dates are missing they
                // are equal, and the >= test below favours the snapshot.
                var saveDate = PlayerPrefs.GetString("GPSSNAP_DATE", currentDate);
                var playerPrefsDate = PlayerPrefs.GetString("PREFS_DATE", currentDate);

                long getDate = 0;
                // If parsing fails, getDate stays at its previous value; for the first parse that
                // is 0, the epoch itself.
                long.TryParse(saveDate, out getDate);
                DateTime gPSSNAP_DATE = ToDateTimeFromEpoch(getDate);

                long.TryParse(playerPrefsDate, out getDate);
                DateTime pREFS_DATE = ToDateTimeFromEpoch(getDate);

                // Offline, the local copy is used without looking at any snapshot.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    return PlayerPrefs.GetString(key, defaultValue);
                }
                if (!string.IsNullOrEmpty(loadedAndSnapshot))
                {
                    // A snapshot that is as new as the local save or newer is still checked
                    // against the saved progress before it is used.
                    if (gPSSNAP_DATE >= pREFS_DATE)
                    {
                        int snapshotProgress = Convert.ToInt32(GameServices.snapProgress);
                        // Example: with TMP_PROGRESS "12" and snapProgress 10, local progress is
                        // higher, so the "Main" snapshot is deleted, a delayed save is forced to
                        // re-upload, and the local string is returned.
                        int savedProgress = Convert.ToInt32(PlayerPrefs.GetString("TMP_PROGRESS", "0"));
                        if (savedProgress > snapshotProgress)
                        {
                            Prime31.PlayGameServices.deleteSnapshot("Main");
                            SaveManager.Instance.ForceDelayedSave();
                            return PlayerPrefs.GetString(key, defaultValue);
                        }
                        else
                            return loadedAndSnapshot;
                    }
                    else
                        return PlayerPrefs.GetString(key, defaultValue);
                }
                else
                {
                    return PlayerPrefs.GetString(key, defaultValue);
                }
            }
            return PlayerPrefs.GetString(key, defaultValue);
        }
        else
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }
    }



    public static bool CanAsk()
    {
        return false;
    }

    /// <summary>
    /// The handler is subscribed before the prompt so the response cannot be missed. The callback
    /// is kept in a single static slot, so a second call replaces the first callback.
    /// </summary>
    public static void AskForPermission(Action callback)
    {
        iCloudEvents.useICloudResponse += PermissionResponse;
        onPermissionReceived = callback;

        iCloudBinding.UseICloudPrompt();
        state = State.Asked;
    }

    /// <summary>
    /// Unsubscribing first makes the handler one-shot. The state is saved and flushed for either
    /// answer, and the callback runs in both cases.
    /// </summary>
    private static void PermissionResponse(bool useiCloud)
    {
        iCloudEvents.useICloudResponse -= PermissionResponse;
        if (useiCloud)
        {
            state = State.Allowed;
            useDistributedStorage = true;
            iCloudBinding.Init();
        }
        else
        {
            state = State.NotAllowed;
        }

        // Persisting the state lets Init restore it on the next launch, so Asked stays true after
        // the first answer.
        PlayerPrefs.SetInt(PrefsKey, (int)state);
        PlayerPrefs.Save();

        if (onPermissionReceived != null)
            onPermissionReceived();
    }

    /// <summary>
    /// Empty payloads, and payloads without a non-null "Main" key, are ignored and leave any
    /// earlier pending save in place; a newer matching payload overwrites it.
    /// </summary>
    private static void SaveConflictDetected(string icloudjson)
    {
        if (!string.IsNullOrEmpty(icloudjson))
        {
            var icloudData = JsonMapper.ToObject<Dictionary<string, object>>(icloudjson);
            if (icloudData.ContainsKey("Main") && icloudData["Main"] != null)
            {
                pendingSave = icloudjson;
                PlayerPrefs.SetString(ConflictPrefsKey, icloudjson);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// A recorded conflict counts only while distributed storage is on.
    /// </summary>
    public static bool SaveConflictExists()
    {
        return useDistributedStorage && !string.IsNullOrEmpty(pendingSave);
    }

    /// <summary>
    /// Clears both the in-memory copy and the stored key; the deletion reaches disk only when
    /// PlayerPrefs is next saved.
    /// </summary>
    public static void ClearSaveConflict()
    {
        pendingSave = null;
        PlayerPrefs.DeleteKey(ConflictPrefsKey);
    }

    /// <summary>
    /// Flushes PlayerPrefs only; values written through iCloudBinding are not affected here.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
