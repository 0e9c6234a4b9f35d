using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The saved data (by key) of the account a Facebook id already belongs to.
    public struct FacebookUserData
    {
        public Dictionary<string, string> data;
    }
}
