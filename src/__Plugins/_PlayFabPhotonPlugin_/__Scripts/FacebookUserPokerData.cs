/*
 * Serializable struct of five strings and one int; LinkFacebookPokerError passes it as a nullable
 * value, so it may be absent.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct FacebookUserPokerData
    {
        public string facebookID;
        public string playfabID;
        public string soft;
        public string avatarId;
        public string bestTrophie;
        public int lv;
    }
}
