/*
 * Serializable wrapper holding an array of ArchivePlayer records.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct ArchivePlayers
    {
        public ArchivePlayer[] players;
    }
}
