/*
 * Serializable struct holding a list of FacebookUserPokerData and a separate list of strings.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct FacebookUserPokerDataList
    {
        public List<FacebookUserPokerData> userList;
        public List<string> userWithoutDataList;
    }
}
