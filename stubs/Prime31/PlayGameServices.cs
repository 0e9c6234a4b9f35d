// Stand-in for Prime31's Play Game Services plugin (namespace Prime31): the calls the game makes and the listener's static
// events. Nothing signs in to Play Games here (the game never asks this plugin to), so the events never fire, the score
// request has no answer and there is no snapshot to delete.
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
