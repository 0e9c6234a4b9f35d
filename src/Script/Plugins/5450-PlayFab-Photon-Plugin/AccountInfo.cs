namespace MIVEFEN.PlayFabPhotonPlugin
{
    // An account the player has linked, as GetAccountInfo lists it.
    public interface AccountInfo { }
}
