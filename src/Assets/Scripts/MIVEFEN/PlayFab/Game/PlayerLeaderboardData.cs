/*
 * Leaderboard entry holding a position, a score and the player's PlayerData.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public struct PlayerLeaderboardData
    {
        public int position;
        public int score;
        public PlayerData playerData;
    }
}
