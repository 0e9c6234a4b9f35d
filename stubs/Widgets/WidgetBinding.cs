// Stand-in for the maker's native iOS widget plugin (WidgetBinding): inert.
using UnityEngine;

/// <summary>
/// Calls do nothing, but the id-less SetTimer returns ids counting up from 1.
/// </summary>
public static class WidgetBinding
{
    static int lastId;

    public static void Init(string widgetTitle) { }

    public static int SetTimer(string displayName, int seconds, string completedDisplayName)
    {
        SetTimer(++lastId, displayName, seconds, completedDisplayName);
        return lastId;
    }

    public static void SetTimer(int timerId, string displayName, int seconds, string completedDisplayName) { }

    public static void SetIcon(int timerId, Texture2D icon) { }

    public static void DeleteTimer(int timerId) { }

    public static void ClearTimers() { }
}
