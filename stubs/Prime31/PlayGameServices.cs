// Stand-in for Prime31's Play Game Services plugin: nothing signs in here, so its events never fire.
using System;

namespace Prime31
{
    public enum GPGLeaderboardTimeScope { AllTime }

    public static class PlayGameServices
    {
        public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool social) { }

        public static void deleteSnapshot(string snapshotName) { }
    }

    public static class GooglePlayServicesEventListener
    {
        public static event Action<string> authenticationSucceeded;
        public static event Action<string> profileImageLoadedAtPath;
    }
}
