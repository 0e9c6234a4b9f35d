namespace MIVEFEN.PlayFabPhotonPlugin
{
    // A cloud script succeeded with its value (null if it returned none).
    public delegate void CloudScriptResult(object value, object customData);
}
