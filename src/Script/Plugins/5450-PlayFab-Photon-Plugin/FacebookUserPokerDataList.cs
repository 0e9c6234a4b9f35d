using System;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Facebook friends with their poker data, and the ids of those whose data is still to fetch.
    [Serializable]
    public struct FacebookUserPokerDataList
    {
        public List<FacebookUserPokerData> userList;
        public List<string> userWithoutDataList;
    }
}
