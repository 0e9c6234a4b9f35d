using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Where an archived leaderboard iteration can be downloaded.
    [Serializable]
    public struct ArchiveUrl
    {
        public int iteration;
        public string url;
    }
}
