/*
 * A persistent singleton component that schedules local notifications through NotificationsBase.
 * Init runs once: it starts the native layer and loads the prompt flags from PlayerPrefs. It then
 * cancels pending notifications and hooks app-state events. Pausing or quitting schedules a
 * reminder, and resuming cancels everything, so notifications appear only while the game is not
 * running. The prompt flags are saved to PlayerPrefs as one dot-separated string.
 */
using System;
using MIVEFEN.Notifications;
using UnityEngine;
using MIVEFEN.Notifications.Internal;

public class Notifications : NotificationsBase<Notifications>
{
    private static Notifications instance;
    /// <summary>
    /// Lazily spawns and initialises the instance on first access.
    /// </summary>
    public static Notifications Instance
    {
        get
        {
            if (!instance) Create();
            return instance;
        }
    }

    public static bool AskedAboutNotifsFuel { get; private set; }
    public static bool AskedAboutNotifsDaily { get; private set; }
    public static bool AskedAboutNotifsUpgrade { get; private set; }
    public static bool AskedAboutNotifsCar { get; private set; }

    public static bool Allowed { get; private set; }
    public static bool AskedAboutNotifsThisSession { get; private set; }

    public static string LaunchNotifId { get; private set; }

    /* Only read / write to PlayerPrefs on init and save functions
     * Don't invoke NotificationBinding methods in these class methods, use the attached listeners on the C#.
     */

    private bool nativeLogsEnabled = true;

    private const string PrefsKey = "Notifs";

    private const string DefaultChannelId = "defaultChannel";

    public static void Create()
    {
        instance = CreationHelper.SpawnScriptInstance<Notifications>(PersistentAnchor.Get());
        instance.Init();
    }

    private static bool initialized;

    private void Init()
    {
        if (!initialized)
        {
            // Native setup comes first, because the later steps schedule and cancel through it.
            InitInternal(nativeLogsEnabled);

            Load();

            // Assigned after Load, so it overrides whatever value was stored.
            Allowed = true; //Alwayz gib notfs
            RefreshLaunchNotif();
            CancelAllNotifications();
            AppStateEventDispatcher.WillResume += instance.GameWillResume;
            AppStateEventDispatcher.WillPause += instance.GameWillPause;
            AppStateEventDispatcher.WillQuit += instance.GameWillQuit;

            initialized = true;
        }
    }

    /// <summary>
    /// Defines the single low-importance channel, with vibration and no sound; CreateNotification
    /// looks it up by DefaultChannelId.
    /// </summary>
    protected override void InitChannels()
    {
        NotificationChannel notificationChannel = new NotificationChannel(DefaultChannelId);

        notificationChannel.DisplayName = "Basic notifications";
        notificationChannel.Description = "All of the notifications";
        notificationChannel.Importance = NotificationChannel.ChannelImportance.Low;
        notificationChannel.VibrationEnabled = true;
        notificationChannel.SoundEnabled = false; 

        channels = new System.Collections.Generic.List<NotificationChannel>
        {
            notificationChannel
        };
    }

    private void RefreshLaunchNotif()
    {
        LaunchNotifId = GetCurrentStartNotifIdString();
    }

    private void GameWillResume()
    {
        CancelAllNotifications();
    }

    private void GameWillPause()
    {
        SetStandardNotif();
    }

    private void GameWillQuit()
    {
        SetStandardNotif();
    }

    private void SetStandardNotif()
    {
        if (Allowed)
        {
            DateTime notifDate = DateTime.Now.AddDays(7);
            // Keeps the date and sets the time to 17:00. A pause on Monday at 09:30 schedules the
            // reminder for the next Monday at 17:00.
            notifDate = notifDate.Subtract(notifDate.TimeOfDay).AddHours(17);
            CreateNotification("reminder", notifDate, StringManager.Get("notif_reminder_1"), StringManager.Get("notif_reminder_2"));
        }
    }

    public enum Place { Fuel, Daily, Upgrade, Car }

    /// <summary>
    /// Records that the player was asked at this place; a refusal never clears Allowed, it only
    /// leaves it unchanged. The flags are saved immediately.
    /// </summary>
    public void MarkAskedForNotifs(Place place, bool allowed)
    {
        switch (place)
        {
            case Place.Fuel:
                AskedAboutNotifsFuel = true;
                break;
            case Place.Daily:
                AskedAboutNotifsDaily = true;
                break;
            case Place.Upgrade:
                AskedAboutNotifsUpgrade = true;
                break;
            case Place.Car:
                AskedAboutNotifsCar = true;
                break;
        }

        if (allowed)
        {
            Allowed = true;
        }

        Save();
    }

    /// <summary>
    /// Returns false while Allowed is set, which Init does. Returning true also sets
    /// AskedAboutNotifsThisSession, so at most one call per session can return true.
    /// </summary>
    public static bool CanAskForNotifs(Place place)
    {
        if (Allowed) return false;
        if (AskedAboutNotifsThisSession) return false;

        switch (place)
        {
            case Place.Fuel:
                if (!AskedAboutNotifsFuel) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsFuel;
            case Place.Daily:
                if (!AskedAboutNotifsDaily) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsDaily;
            case Place.Upgrade:
                if (!AskedAboutNotifsUpgrade) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsUpgrade;
            case Place.Car:
                if (!AskedAboutNotifsCar) AskedAboutNotifsThisSession = true;
                return !AskedAboutNotifsCar;
            default:
                return false;
        }
    }

    /// <summary>
    /// Nothing is scheduled unless both Allowed and the player's option are on. The gameId is
    /// reduced to a base id: "upgnotif…" becomes upgrade and "carnotif…" becomes car. The base id
    /// then picks a fixed native id and icon. An unrecognised id keeps native id 0 and "ic_notif",
    /// the same native id that dailyfailed uses.
    /// </summary>
    public void CreateNotification(string gameId, DateTime date, string title, string message)
    {
        if (Allowed && Options.NotificationsEnabled)
        {
            int notificationId = 0;
            string iconString = "ic_notif";
            string id;
            if (gameId.StartsWith("upgnotif")) id = "upgrade";
            else if (gameId.StartsWith("carnotif")) id = "car";
            else id = gameId;

            if (id.Equals("dailyfailed"))
            {
                notificationId = 0;
                iconString = "not_7days";
            }
            else if (id.Equals("dailycompleted"))
            {
                notificationId = 1;
                iconString = "not_7days";
            }
            else if (id.Equals("dailyreminder"))
            {
                notificationId = 2;
                iconString = "not_mostwanted";
            }
            else if (id.Equals("fuelrefill"))
            {
                notificationId = 3;
                iconString = "not_fuel";
            }
            else if (id.Equals("starterpack"))
            {
                notificationId = 4;
                iconString = "not_promo";

            }
            else if (id.Equals("upgrade"))
            {
                notificationId = 5;
                iconString = "not_upgrades";
            }
            else if (id.Equals("car"))
            {
                notificationId = 6;
                iconString = "not_car";
            }
            else if (id.Equals("reminder"))
            {
                notificationId = 7;
                iconString = "not_7days";
            }

            MIVEFEN.Notifications.Notification platformNotification = new MIVEFEN.Notifications.Notification(notificationId,
                GetChannel(DefaultChannelId));

            platformNotification.IconName = iconString;
            platformNotification.TimeToFire = date;
            platformNotification.Status = "Top Speed";
            platformNotification.Title = title;
            platformNotification.Content = message;

            SetNotification(platformNotification);
        }
    }

    public void CancelAllNotifications()
    {
        RemoveAll(true);
    }

    private static void Save()
    {
        // Stored as five dot-separated bits in the order Allowed, Fuel, Daily, Upgrade, Car, for
        // example "1.0.1.0.0".
        PlayerPrefs.SetString(PrefsKey, Allowed.ToBit() + "." + AskedAboutNotifsFuel.ToBit() + "."
            + AskedAboutNotifsDaily.ToBit() + "." + AskedAboutNotifsUpgrade.ToBit() + "." + AskedAboutNotifsCar.ToBit());
        PlayerPrefs.Save();
    }

    private static void Load()
    {
        string prefsStr = PlayerPrefs.GetString(PrefsKey);
        // An empty or missing value leaves every flag at its default.
        if (!string.IsNullOrEmpty(prefsStr))
        {
            string[] saveStringParts = prefsStr.Split('.');
            Allowed = saveStringParts[0] == "1";
            AskedAboutNotifsFuel = saveStringParts[1] == "1";
            // A two-field string sets only Allowed and the fuel flag.
            if (saveStringParts.Length > 2)
            {
                AskedAboutNotifsDaily = saveStringParts[2] == "1";
                AskedAboutNotifsUpgrade = saveStringParts[3] == "1";
                AskedAboutNotifsCar = saveStringParts[4] == "1";
            }
        }
    }
}
