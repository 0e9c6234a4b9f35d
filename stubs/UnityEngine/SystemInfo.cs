// Stand-in for UnityEngine.SystemInfo: one fixed device.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "StandIn Device"; } }
        public static bool supportsShadows { get { return true; } }
    }
}
