/*
 * An empty marker interface; UserData keeps a list of these entries.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public interface AccountInfo { }
}
