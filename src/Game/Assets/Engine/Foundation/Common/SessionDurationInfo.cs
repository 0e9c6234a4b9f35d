/*
 * A serializable bundle of session timing values. It holds a running duration and three
 * interval/countdown pairs, for increments, saves and config refreshes. Refresh derives the
 * whole-unit increment count from the increment interval.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace MIVEFEN.Ads.Internal
{
    [Serializable]
    internal class SessionDurationInfo
    {
        internal float duration;

        internal float incrementTime = 1;
        internal int timeUnitsToIncrement;
        internal float timeUntilIncrement;

        internal float saveTime = 60;
        internal float timeUntilSave;

        internal float configRefreshTime = 60;
        internal float timeUntilRefresh;


        internal void Refresh()
        {
            // Rounds to the nearest integer, so incrementTime 1.6 gives 2. Mathf.RoundToInt rounds
            // halves to even, so 2.5 gives 2.
            timeUnitsToIncrement = Mathf.RoundToInt(incrementTime);
        }
    }
}
