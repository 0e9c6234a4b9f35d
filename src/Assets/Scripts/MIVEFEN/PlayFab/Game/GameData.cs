using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The player's last recorded game (JSON) and power, as sent by UpdatePowerAndGame.
    [Serializable]
    public struct GameData
    {
        public string game;
        public int power;
    }
}
