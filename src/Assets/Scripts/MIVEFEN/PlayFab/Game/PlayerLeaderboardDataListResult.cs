/*
 * Callback delegate that receives a list of PlayerLeaderboardData entries.
 */
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void PlayerLeaderboardDataListResult(List<PlayerLeaderboardData> players);
}
