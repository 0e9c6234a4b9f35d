/*
 * Callback delegate that receives a list of PlayerGameData entries.
 */
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void PlayerGameDataListResult(List<PlayerGameData> players);
}
