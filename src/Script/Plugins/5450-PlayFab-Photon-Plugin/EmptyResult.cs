namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A request that answers nothing succeeded.
    public delegate void EmptyResult();
}
