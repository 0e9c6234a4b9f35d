using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The logged-in account as GetAccountInfo answers it: its display name and the accounts linked to it.
    public struct UserData
    {
        public string displayName;
        public List<AccountInfo> accountInfoList;
    }
}
