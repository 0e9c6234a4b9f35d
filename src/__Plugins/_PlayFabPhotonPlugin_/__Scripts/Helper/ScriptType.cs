/*
 * Enum naming four script groups; its first and default value is Helper.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public enum ScriptType
    {
        Helper,
        PlayFabAuthentication,
        PlayFabMultiplayer_v1,
        PlayFabPurchase
    }
}
