/*
 * Callback that receives a single string.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void StringResult(string text);
}
