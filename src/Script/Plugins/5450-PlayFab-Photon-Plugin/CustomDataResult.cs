namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A step succeeded; the caller's data comes back with it.
    public delegate void CustomDataResult(object customData);
}
