/*
 * Static bridge to the Android connectivity plugin through an AndroidJavaClass. Init creates the
 * Java class handle and calls its init method. Each query method calls Init itself if no handle
 * exists yet, then invokes the matching static Java method. Register and Deregister do not call
 * Init, so Init must have run before either of them.
 */
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
    public class ConnectivityAndroid
    {
        static AndroidJavaClass javaClass;

        public static void Init()
        {
            // This is passed as the only argument to the plugin's init.
            bool debug = true;
            javaClass = new AndroidJavaClass("com.syrivex.connectivity.UnityPlugin");
            javaClass.CallStatic("init", new object[] { debug });
        }

        public static bool IsConnected()
        {
            if (javaClass == null)
            {
                Init();
            }

            return javaClass.CallStatic<bool>("isConnected");
        }

        public static bool IsConnectedWifi()
        {
            if (javaClass == null)
            {
                Init();
            }

            return javaClass.CallStatic<bool>("isConnectedWifi");
        }

        public static bool IsConnectedMobile()
        {
            if (javaClass == null)
            {
                Init();
            }

            return javaClass.CallStatic<bool>("isConnectedMobile");
        }

        public static bool IsConnectedFast()
        {
            if (javaClass == null)
            {
                Init();
            }

            return javaClass.CallStatic<bool>("isConnectedFast");
        }

        public static void Register()
        {
            javaClass.CallStatic("register");
        }

        public static void Deregister()
        {
            javaClass.CallStatic("deregister");
        }
    }
}
