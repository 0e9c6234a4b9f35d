namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The server's time.
    public delegate void DateTimeResult(System.DateTime time);
}
