/*
 * Callback that receives a PhpResult and an untyped custom data object.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void RunPhpScriptResult(PhpResult result, object customData);
}
