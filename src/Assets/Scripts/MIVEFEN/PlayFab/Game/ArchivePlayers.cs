using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // An archived leaderboard, best first.
    [Serializable]
    public struct ArchivePlayers
    {
        public ArchivePlayer[] players;
    }
}
