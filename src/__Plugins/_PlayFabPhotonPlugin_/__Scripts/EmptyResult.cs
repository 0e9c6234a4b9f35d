/*
 * Callback with no arguments and no return value.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void EmptyResult();
}
