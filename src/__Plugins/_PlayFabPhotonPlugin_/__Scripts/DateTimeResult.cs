/*
 * Callback that receives a single DateTime value.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void DateTimeResult(System.DateTime time);
}
