/*
 * Serializable record pairing a game string with an integer power.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct GameData
    {
        public string game;
        public int power;
    }
}
