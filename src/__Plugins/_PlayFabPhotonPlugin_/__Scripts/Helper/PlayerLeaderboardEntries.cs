using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Wrapper that lets JsonUtility read a JSON array of leaderboard entries.
    [Serializable]
    public class PlayerLeaderboardEntries
    {
        public List<PlayerLeaderboardEntry> players;
    }
}
