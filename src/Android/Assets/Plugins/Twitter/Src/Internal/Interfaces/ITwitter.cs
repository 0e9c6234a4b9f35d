/*
 * Internal contract for a Twitter integration: initialise with consumer credentials, log in or
 * out, read the session, request email, compose posts.
 */
using TwitterKit.Unity;

namespace TwitterKit.Internal
{
    internal interface ITwitter
    {
        void Init(string consumerKey, string consumerSecret);
        void LogIn();
        void LogOut();
        TwitterSession Session();
        void RequestEmail(TwitterSession session);
        void Compose(TwitterSession session, string imageUri, string text, string[] hashtags);
    }
}
