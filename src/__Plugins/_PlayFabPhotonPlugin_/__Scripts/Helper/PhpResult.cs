/*
 * Serializable struct pairing a PhpResultType with a string payload.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    [Serializable]
    public struct PhpResult
    {
        public PhpResultType resultType;
        public string data;
    }
}
