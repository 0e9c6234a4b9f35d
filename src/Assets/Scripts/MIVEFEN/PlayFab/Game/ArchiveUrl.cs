/*
 * Serializable record pairing an integer iteration with a url string.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct ArchiveUrl
    {
        public int iteration;
        public string url;
    }
}
