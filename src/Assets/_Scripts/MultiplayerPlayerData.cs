/*
 * Holds multiplayer ranking opponents in a lazily sized table and looks up the current player's
 * entry by leaderboard id.
 */
using System.Collections.Generic;

public static class MultiplayerPlayerData
{
    private static Opponent[,] opponents;
    private static readonly Dictionary<string, Opponent> currentPlayerEntries = new Dictionary<string, Opponent>();

    // By [tier, ranking race index], tiers counted from 1.
    public static Opponent[,] rankingOpponents
    {
        get
        {
            // Sized once on first access: one row more than the tier count so tier numbers index
            // directly, and as many columns as the largest influence race group.
            if (opponents == null) {
                int races = 0;
                foreach (RaceTier tier in GameData.instance.tiers)
                    races = System.Math.Max(races, tier.influenceRaceGroup.races.Length);
                opponents = new Opponent[GameData.instance.tiers.Length + 1, races];
            }
            return opponents;
        }
    }

    public static Opponent OpponentCurrentPlayerFromScorePosition(string leaderboardId)
    {
        Opponent entry;
        // An unknown leaderboard id gives null.
        return currentPlayerEntries.TryGetValue(leaderboardId, out entry) ? entry : null;
    }
}
