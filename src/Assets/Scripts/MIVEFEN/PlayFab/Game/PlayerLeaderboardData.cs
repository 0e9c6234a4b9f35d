namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A leaderboard row: the place (from 0), the score and the player.
    public struct PlayerLeaderboardData
    {
        public int position;
        public int score;
        public PlayerData playerData;
    }
}
