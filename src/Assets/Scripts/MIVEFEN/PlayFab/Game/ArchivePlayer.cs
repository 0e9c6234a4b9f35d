/*
 * Serializable record pairing a PlayerId string with an integer Value.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct ArchivePlayer
    {
        public string PlayerId;
        public int Value;
    }
}
