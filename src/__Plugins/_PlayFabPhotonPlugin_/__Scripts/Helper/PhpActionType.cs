/*
 * Enum with a single value, ArchiveLeaderboards, which is also its default.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public enum PhpActionType
    {
        ArchiveLeaderboards
    }
}
