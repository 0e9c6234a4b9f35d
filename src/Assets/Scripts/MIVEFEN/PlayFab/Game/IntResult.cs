/*
 * Callback delegate that receives a single integer result value.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void IntResult(int value);
}
