/*
 * Serializable record pairing an integer score with an integer tier.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct ScoreData
    {
        public int score;
        public int tier;
    }
}
