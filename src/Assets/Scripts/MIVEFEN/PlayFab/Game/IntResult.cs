namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A request answered a number (a score).
    public delegate void IntResult(int value);
}
