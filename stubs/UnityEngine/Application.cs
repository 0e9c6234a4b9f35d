// Stand-in for UnityEngine.Application: an Android player; folders and language from the UNITY_* variables.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage { English = 10, German = 15 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "drag-racing-player");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return (string.IsNullOrEmpty(path) ? AppContext.BaseDirectory : path).TrimEnd('/', '\\');
            }
        }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return Host.Reachability; } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string name = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                // Unset or unknown names give English; Unity reads the device's language.
                return Enum.TryParse(name, out language) ? language : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only writes the address to the console; no browser opens as on a device.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
