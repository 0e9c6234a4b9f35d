using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A player's value in an archived leaderboard.
    [Serializable]
    public struct ArchivePlayer
    {
        public string PlayerId;
        public int Value;
    }
}
