/*
 * Serializable records store leaderboard snapshots as a three-level tree: a LeaderboardArchive
 * holds one IterationArchive per leaderboard iteration, each of which holds the ranked
 * UserLeaderboardData rows. Lists are created inline, so a fresh instance is empty rather than
 * null.
 */
using System.Collections.Generic;
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public class LeaderboardArchive
    {
        #region Variables;

        public string leaderboardId;
        public bool unique;
        /// <summary>
        /// Starts empty, so callers can Add without a null check on a newly constructed archive.
        /// </summary>
        public List<IterationArchive> iterationList = new List<IterationArchive>();

        #endregion;
    }

    [Serializable]
    public class IterationArchive
    {
        #region Variables;

        public ErrorType errorType;
        public int leaderboardeIteration;
        public string playerID;
        public List<UserLeaderboardData> userList = new List<UserLeaderboardData>();

        #endregion;
    }

    [Serializable]
    public struct UserLeaderboardData
    {
        #region Variables;

        public string playFabId;
        public string displayName;
        public int value;
        public int position;

        #endregion;

        #region Functions;

        /// <summary>
        /// Builds a new struct field by field; plain struct assignment gives the same result, and
        /// the strings are shared references, which is harmless since strings are immutable.
        /// </summary>
        public static UserLeaderboardData Copy(UserLeaderboardData data)
        {
            return new UserLeaderboardData()
            {
                playFabId = data.playFabId,
                displayName = data.displayName,
                value = data.value,
                position = data.position
            };
        }

        #endregion;
    }


}
