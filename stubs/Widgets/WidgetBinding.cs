// Stand-in for the maker's native iOS widget plugin (WidgetBinding, global namespace): inert, keeping the title and the
// timers the game set (each with its text, length, completed text and icon). A new timer gets a fresh non-zero id.
using System.Collections.Generic;
using UnityEngine;

public static class WidgetBinding
{
    sealed class Timer
    {
        public string displayName, completedDisplayName;
        public int seconds;
        public Texture2D icon;
    }

    static string title;
    static int lastId;
    static readonly Dictionary<int, Timer> timers = new Dictionary<int, Timer>();

    public static void Init(string widgetTitle) { title = widgetTitle; }

    public static int SetTimer(string displayName, int seconds, string completedDisplayName)
    {
        SetTimer(++lastId, displayName, seconds, completedDisplayName);
        return lastId;
    }

    public static void SetTimer(int timerId, string displayName, int seconds, string completedDisplayName)
    {
        Timer t;
        if (!timers.TryGetValue(timerId, out t)) timers[timerId] = t = new Timer();
        t.displayName = displayName;
        t.seconds = seconds;
        t.completedDisplayName = completedDisplayName;
    }

    public static void SetIcon(int timerId, Texture2D icon)
    {
        Timer t;
        if (timers.TryGetValue(timerId, out t)) t.icon = icon;
    }

    public static void DeleteTimer(int timerId) { timers.Remove(timerId); }

    public static void ClearTimers() { timers.Clear(); }
}
