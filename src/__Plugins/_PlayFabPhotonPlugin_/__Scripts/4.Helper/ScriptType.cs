namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The plugin's parts: each logs under its name, and the title data may pin a cloud script revision for it by name.
    public enum ScriptType
    {
        Helper,
        PlayFabAuthentication,
        PlayFabMultiplayer_v1,
        PlayFabPurchase
    }
}
