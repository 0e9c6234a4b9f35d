// Stand-in for the PlayFab client SDK's settings (namespace PlayFab): the title the client talks to.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }
}
