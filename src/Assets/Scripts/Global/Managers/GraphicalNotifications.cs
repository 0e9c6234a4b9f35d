/*
 * Mirrors game timers onto native widget timers through WidgetBinding and pushes fuel and tier
 * state to WatchGlanceBinding. graphicalNotifs maps each game string id to the native timer id.
 * SetTimer and CancelTimer keep that map matched to the widget. Init clears existing native
 * timers, loads the icon textures and subscribes so timers are cleared again on every resume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GraphicalNotifications
{
    /// <summary>
    /// Game id to native timer id; only nonzero native ids are stored.
    /// </summary>
    private static Dictionary<string, int> graphicalNotifs = new Dictionary<string, int>();
    private static Dictionary<string, Texture2D> icons = new Dictionary<string, Texture2D>();
    private static System.Action os;

    public static void Init()
    {
        WidgetBinding.Init("Top Speed");
        WatchGlanceBinding.SetLocalizedTexts(string.Empty, string.Empty);

        CancelAllTimers();

        AppStateEventDispatcher.WillResume += GameWillResume;

        icons.Add("daily", Resources.Load<Texture2D>("WidgetIcons/noticon_mostwanted"));
        icons.Add("fuel", Resources.Load<Texture2D>("WidgetIcons/noticon_fuel"));
        icons.Add("starterpack", Resources.Load<Texture2D>("WidgetIcons/noticon_logo"));
        icons.Add("car", Resources.Load<Texture2D>("WidgetIcons/noticon_car"));
        icons.Add("upgrade", Resources.Load<Texture2D>("WidgetIcons/noticon_upgrades"));
    }

    /// <summary>
    /// A known id updates its existing native timer; a new id registers a timer and is kept only if
    /// WidgetBinding returns a nonzero id.
    /// </summary>
    public static void SetTimer(string id, string displayName, string completedDisplayName, int seconds)
    {
        if (graphicalNotifs.ContainsKey(id))
        {
            WidgetBinding.SetTimer(graphicalNotifs[id], displayName, seconds, completedDisplayName);
            SetIcon(id, graphicalNotifs[id]);
        }
        else
        {
            int newId = WidgetBinding.SetTimer(displayName, seconds, completedDisplayName);

            if (newId != 0)
            {
                graphicalNotifs.Add(id, newId);
                SetIcon(id, newId);
            }
        }
    }

    /// <summary>
    /// Ids with the "upgnotif" or "carnotif" prefix share one icon; any other id must be a key
    /// loaded in Init, or the lookup throws KeyNotFoundException.
    /// </summary>
    private static void SetIcon(string id, int timerId)
    {
        if (id.StartsWith("upgnotif"))
        {
            WidgetBinding.SetIcon(timerId, icons["upgrade"]);
        }
        else if (id.StartsWith("carnotif"))
        {
            WidgetBinding.SetIcon(timerId, icons["car"]);
        }
        else
        {
            WidgetBinding.SetIcon(timerId, icons[id]);
        }
    }

    /// <summary>
    /// Unknown ids are ignored; the map entry is removed before the native timer is deleted.
    /// </summary>
    public static void CancelTimer(string id)
    {
        if (graphicalNotifs.ContainsKey(id))
        {
            int timerId = graphicalNotifs[id];
            graphicalNotifs.Remove(id);
            WidgetBinding.DeleteTimer(timerId);
        }
    }

    public static void CancelAllTimers()
    {
        WidgetBinding.ClearTimers();
    }

    public static void SetWatch(int maxFuel, DateTime startTime, double reloadDuration, int tier, string tierLabel)
    {
        WatchGlanceBinding.SetFuelTimer(startTime, reloadDuration, maxFuel);
        WatchGlanceBinding.SetTier(tier, tierLabel);
        // Save is called after both values are set, so the watch receives fuel and tier together.
        WatchGlanceBinding.Save();
    }

    private static void GameWillResume()
    {
        CancelAllTimers();
    }

    private static string GetTag()
    {
        return "[GraphicalNotifs] ";
    }
}
