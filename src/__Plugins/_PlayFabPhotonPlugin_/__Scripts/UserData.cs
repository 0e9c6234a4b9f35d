/*
 * Struct pairing a display name with a list of AccountInfo entries; both fields are null by
 * default.
 */
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public struct UserData
    {
        public string displayName;
        public List<AccountInfo> accountInfoList;
    }
}
