using System.Collections.Generic;

// What the platform's ranking leaderboards tell: for each tier, the players standing at the places of the tier's
// ranking races, and the signed-in player's own entry on each leaderboard. Empty until leaderboards are loaded;
// where it holds nobody, the ranking shows the races' own opponents.
public static class MultiplayerPlayerData
{
    private static Opponent[,] opponents;
    private static readonly Dictionary<string, Opponent> currentPlayerEntries = new Dictionary<string, Opponent>();

    // By [tier, ranking race index], tiers counted from 1.
    public static Opponent[,] rankingOpponents
    {
        get
        {
            if (opponents == null) {
                int races = 0;
                foreach (RaceTier tier in GameData.instance.tiers)
                    races = System.Math.Max(races, tier.influenceRaceGroup.races.Length);
                opponents = new Opponent[GameData.instance.tiers.Length + 1, races];
            }
            return opponents;
        }
    }

    // The signed-in player as the leaderboard ranks them, if the leaderboard has been loaded.
    public static Opponent OpponentCurrentPlayerFromScorePosition(string leaderboardId)
    {
        Opponent entry;
        return currentPlayerEntries.TryGetValue(leaderboardId, out entry) ? entry : null;
    }
}
