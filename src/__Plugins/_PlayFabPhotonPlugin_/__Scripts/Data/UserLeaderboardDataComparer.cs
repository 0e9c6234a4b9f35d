/*
 * Orders leaderboard rows by value, highest first, for use with sorting.
 */
using UnityEngine;
using System.Collections;
using PlayFab;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    internal class UserLeaderboardDataComparer : IComparer<UserLeaderboardData>
    {
        /// <summary>
        /// Compare(5, 9) returns 1, so 9 sorts before 5; equal values return 0, and position and
        /// names are never consulted.
        /// </summary>
        public int Compare(UserLeaderboardData x, UserLeaderboardData y)
        {
            if (x.value > y.value)
            {
                return -1;
            }
            else if (x.value < y.value)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
