using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The PHP endpoint's list of archived leaderboard iterations, newest first.
    [Serializable]
    public struct ArchiveUrls
    {
        public ArchiveUrl[] urls;
    }
}
