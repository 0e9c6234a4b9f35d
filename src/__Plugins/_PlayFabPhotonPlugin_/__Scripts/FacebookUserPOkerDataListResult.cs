/*
 * Callback that receives a list of FacebookUserPokerData entries.
 */
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void FacebookUserPOkerDataListResult(List<FacebookUserPokerData> users);
}
