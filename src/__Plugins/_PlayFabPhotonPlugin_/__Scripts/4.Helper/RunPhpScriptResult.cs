namespace MIVEFEN.PlayFabPhotonPlugin
{
    // The PHP endpoint answered (or could not be reached).
    public delegate void RunPhpScriptResult(PhpResult result, object customData);
}
