// Stand-in for Prime31's Play Game Services plugin: one local player, signed in on the next frame when the game asks;
// a signed-in player's reports are kept as the Android plugin calls are kept.
using System;
using UnityEngine;

namespace Prime31
{
    public enum GPGLeaderboardTimeScope { AllTime }

    public static class PlayGameServices
    {
        internal const string LocalPlayerId = "g01234567890123456789";

        static readonly AndroidJavaClass plugin = new AndroidJavaClass("com.prime31.PlayGameServicesPlugin");
        static bool signedIn;

        static PlayGameServices() { StandIn.Host.Resetting += () => signedIn = false; }

        /// <summary>
        /// Always signs in, on the next frame, as the fixed local player; the real plugin signs in
        /// through Google Play and can fail.
        /// </summary>
        public static void authenticate()
        {
            StandIn.SdkCallbacks.Post(() =>
            {
                signedIn = true;
                GooglePlayServicesEventListener.AuthenticationSucceeded(LocalPlayerId);
            });
        }

        public static void signOut() { signedIn = false; }

        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
            Keep("unlockAchievement", achievementId, showsCompletionNotification);
        }

        public static void submitScore(string leaderboardId, long score, string scoreTag = "")
        {
            Keep("submitScore", leaderboardId, score, scoreTag);
        }

        public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description)
        {
            Keep("saveSnapshot", snapshotName, createIfMissing, Convert.ToBase64String(data), description);
        }

        /// <summary>
        /// Empty body: no score is requested and no event follows.
        /// </summary>
        public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool social) { }

        public static void deleteSnapshot(string snapshotName) { Keep("deleteSnapshot", snapshotName); }

        static void Keep(string method, params object[] args)
        {
            if (signedIn) plugin.CallStatic(method, args);
        }
    }

    public static class GooglePlayServicesEventListener
    {
        public static event Action<string> authenticationSucceeded;
        public static event Action<string> profileImageLoadedAtPath;

        internal static void AuthenticationSucceeded(string playerId) { if (authenticationSucceeded != null) authenticationSucceeded(playerId); }
    }
}
