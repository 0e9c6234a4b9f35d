using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // Other players with their last recorded game.
    public delegate void PlayerGameDataListResult(List<PlayerGameData> players);
}
