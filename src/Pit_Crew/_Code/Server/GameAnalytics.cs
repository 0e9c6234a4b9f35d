using System.Collections.Generic;

// The lootbox events the game reports to analytics: a lootbox opened, and once its window is closed, what it gave
// (whether it was improved by a video, and how many drops of each kind).
public static class GameAnalytics
{
    // Set while the lootbox window is open.
    public static bool isOnLootboxWindow;

    public static void LootboxOpened(string lootboxId)
    {
        Analytics.ReportEvent("lootbox_opened", new Dictionary<string, object> { { "lootbox_id", lootboxId } });
    }

    public static void LootboxOpeningFinished(UnpackedLootbox lootbox)
    {
        if (lootbox == null)
            return;

        var parameters = new Dictionary<string, object> {
            { "lootbox_id", lootbox.lootboxId },
            { "improved", lootbox.isImproved ? 1 : 0 }
        };
        foreach (LootboxDrop drop in lootbox.allDrops) {
            string key = "drops_" + drop.type.ToString().ToLowerInvariant();
            object count;
            parameters[key] = (parameters.TryGetValue(key, out count) ? (int)count : 0) + 1;
        }
        Analytics.ReportEvent("lootbox_finished", parameters);
    }
}
