using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A score to add to a tier's leaderboard, kept until the server has it.
    [Serializable]
    public struct ScoreData
    {
        public int score;
        public int tier;
    }
}
