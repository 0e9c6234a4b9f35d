/*
 * Reports lootbox analytics events, one when a lootbox is opened and one when its opening
 * finishes. The second event carries the lootbox id, the improved flag as 1 or 0, and a count for
 * each drop type.
 */
using System.Collections.Generic;

public static class GameAnalytics
{
    public static bool isOnLootboxWindow;

    public static void LootboxOpened(string lootboxId)
    {
        Analytics.ReportEvent("lootbox_opened", new Dictionary<string, object> { { "lootbox_id", lootboxId } });
    }

    public static void LootboxOpeningFinished(UnpackedLootbox lootbox)
    {
        // A null lootbox sends no event at all.
        if (lootbox == null)
            return;

        var parameters = new Dictionary<string, object> {
            { "lootbox_id", lootbox.lootboxId },
            { "improved", lootbox.isImproved ? 1 : 0 }
        };
        foreach (LootboxDrop drop in lootbox.allDrops) {
            string key = "drops_" + drop.type.ToString().ToLowerInvariant();
            object count;
            // Counts drops per type: drops of SubPart, SubPart and Blueprint give drops_subpart =
            // 2 and drops_blueprint = 1, and types with no drop get no key.
            parameters[key] = (parameters.TryGetValue(key, out count) ? (int)count : 0) + 1;
        }
        Analytics.ReportEvent("lootbox_finished", parameters);
    }
}
