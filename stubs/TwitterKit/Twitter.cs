// Stand-in for Twitter Kit for Unity (TwitterKit.Unity): one local player.
using System;

namespace TwitterKit.Unity
{
    public class TwitterSession { }

    public class ApiError { }

    public static class Twitter
    {
        static TwitterSession current;
        static long lastTweetId = 300000000000000;

        static Twitter() { StandIn.Host.Resetting += () => current = null; }

        public static void Init() { }

        public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
        {
            StandIn.SdkCallbacks.Post(() =>
            {
                if (current == null) current = new TwitterSession();
                if (successCallback != null) successCallback(current);
            });
        }

        /// <summary>
        /// No composer appears: each call succeeds next frame with a rising tweet ID, never
        /// cancelling or failing.
        /// </summary>
        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags,
            Action<string> successCallback, Action<ApiError> failureCallback, Action cancelCallback)
        {
            string tweetId = (++lastTweetId).ToString();
            StandIn.SdkCallbacks.Post(() => { if (successCallback != null) successCallback(tweetId); });
        }
    }
}

