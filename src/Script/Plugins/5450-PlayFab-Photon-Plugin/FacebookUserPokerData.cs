using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A Facebook friend's data in the maker's poker game.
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
