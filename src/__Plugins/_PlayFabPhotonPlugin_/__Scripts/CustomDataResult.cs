/*
 * Callback that receives only an untyped custom data object.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void CustomDataResult(object customData);
}
