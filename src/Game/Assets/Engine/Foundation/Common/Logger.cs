/*
 * Logging stubs: each method takes a tag and a message and discards both, so nothing is output.
 */
namespace MIVEFEN.Ads.Internal
{
    internal static class Logger
    {
        public static void Log(string logTag, string message)
        {
        }

        public static void LogWarning(string logTag, string message)
        {
        }

        public static void LogError(string logTag, string message)
        {
        }
    }
}
