using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The PHP endpoint's answer (JSON).
    [Serializable]
    public struct PhpResult
    {
        public PhpResultType resultType;
        public string data;
    }
}
