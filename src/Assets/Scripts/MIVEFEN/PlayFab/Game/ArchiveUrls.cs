/*
 * Serializable wrapper holding an array of ArchiveUrl records.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct ArchiveUrls
    {
        public ArchiveUrl[] urls;
    }
}
