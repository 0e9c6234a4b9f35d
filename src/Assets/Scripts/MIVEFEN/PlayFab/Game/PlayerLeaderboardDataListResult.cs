using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Leaderboard rows.
    public delegate void PlayerLeaderboardDataListResult(List<PlayerLeaderboardData> players);
}
