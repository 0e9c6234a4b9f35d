namespace MIVEFEN.PlayFabPhotonPlugin
{
    // What the plugin's PHP endpoint is asked to do (sent as a number).
    public enum PhpActionType
    {
        ArchiveLeaderboards
    }
}
