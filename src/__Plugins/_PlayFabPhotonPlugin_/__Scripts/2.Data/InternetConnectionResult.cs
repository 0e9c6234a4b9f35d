namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The game's own check of the connection, used instead of Unity's reachability when set.
    public delegate bool InternetConnectionResult();
}
