/*
 * Callback that receives an untyped result value and an untyped custom data object.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void CloudScriptResult(object value, object customData);
}
