// Stand-in for the maker's native Apple Watch glance plugin (WatchGlanceBinding, global namespace): inert, keeping the texts,
// the fuel timer and the tier the game set; Save marks them saved.
using System;

public static class WatchGlanceBinding
{
    static string text1, text2;
    static DateTime fuelStart;
    static double fuelReloadDuration;
    static int maxFuel, tier;
    static string tierLabel;
    static bool saved;

    public static void SetLocalizedTexts(string first, string second)
    {
        text1 = first;
        text2 = second;
        saved = false;
    }

    public static void SetFuelTimer(DateTime startTime, double reloadDuration, int max)
    {
        fuelStart = startTime;
        fuelReloadDuration = reloadDuration;
        maxFuel = max;
        saved = false;
    }

    public static void SetTier(int tierIndex, string label)
    {
        tier = tierIndex;
        tierLabel = label;
        saved = false;
    }

    public static void Save() { saved = true; }
}
