/*
 * Struct wrapping a string-to-string dictionary, which is null until it is assigned.
 */
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public struct FacebookUserData
    {
        public Dictionary<string, string> data;
    }
}
