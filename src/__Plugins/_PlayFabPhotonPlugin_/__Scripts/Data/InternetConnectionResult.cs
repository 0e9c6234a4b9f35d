/*
 * Parameterless callback that returns a bool, unlike the other result delegates here, which return
 * void.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate bool InternetConnectionResult();
}
