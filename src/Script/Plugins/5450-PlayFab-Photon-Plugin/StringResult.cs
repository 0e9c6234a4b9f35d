namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A request answered a text (a custom id, a game, a log line).
    public delegate void StringResult(string text);
}
