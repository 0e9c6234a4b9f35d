// Stand-in for the maker's native Apple Watch glance plugin (WatchGlanceBinding, global namespace): inert.
using System;

public static class WatchGlanceBinding
{
    public static void SetLocalizedTexts(string first, string second) { }

    public static void SetFuelTimer(DateTime startTime, double reloadDuration, int max) { }

    public static void SetTier(int tierIndex, string label) { }

    public static void Save() { }
}
