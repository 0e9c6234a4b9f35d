/*
 * Turns Unity's application pause, focus and quit callbacks into static events that code can
 * subscribe to without holding a reference to any object. Create spawns the instance under the
 * persistent anchor, and callbacks only arrive once that instance exists. While
 * Global.PauseEventSuppressed returns true, pause and focus changes are dropped, but quit is still
 * raised.
 */
using System;
using UnityEngine;

public class AppStateEventDispatcher : MonoBehaviour
{
    public static event Action WillPause;
    public static event Action WillResume;
    public static event Action WillLoseFocus;
    public static event Action WillRegainFocus;
    public static event Action WillQuit;

    public static void Create()
    {
        // Repeated calls return early, so only one dispatcher is spawned and listeners are never
        // notified twice.
        if (AppStateEventDispatcher.instance)
            return;
        AppStateEventDispatcher.instance = CreationHelper.SpawnScriptInstance<AppStateEventDispatcher>(PersistentAnchor.Get());
    }

    private void OnApplicationPause(bool paused)
    {
        if (Global.PauseEventSuppressed())
            return;
        if (paused)
        {
            // Checked against null because invoking an event that has no subscribers would throw.
            if (AppStateEventDispatcher.WillPause == null)
                return;
            AppStateEventDispatcher.WillPause();
        }
        else
        {
            if (AppStateEventDispatcher.WillResume == null)
                return;
            AppStateEventDispatcher.WillResume();
        }
    }

    private void OnApplicationFocus(bool regainedFocus)
    {
        if (Global.PauseEventSuppressed())
            return;
        if (regainedFocus)
        {
            if (AppStateEventDispatcher.WillRegainFocus == null)
                return;
            AppStateEventDispatcher.WillRegainFocus();
        }
        else
        {
            if (AppStateEventDispatcher.WillLoseFocus == null)
                return;
            AppStateEventDispatcher.WillLoseFocus();
        }
    }

    private void OnApplicationQuit()
    {
        if (AppStateEventDispatcher.WillQuit == null)
            return;
        AppStateEventDispatcher.WillQuit();
    }

    private string GetTag()
    {
        return "[AppStateDispatcher] ";
    }

    private static AppStateEventDispatcher instance;
}
