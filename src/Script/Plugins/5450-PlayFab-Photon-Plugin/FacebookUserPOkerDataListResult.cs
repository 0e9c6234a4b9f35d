using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The player's Facebook friends that play (poker data).
    public delegate void FacebookUserPOkerDataListResult(List<FacebookUserPokerData> users);
}
