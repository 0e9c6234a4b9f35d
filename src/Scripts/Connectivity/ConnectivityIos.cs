/*
 * Answers connectivity queries from Unity's Application.internetReachability alone; init does
 * nothing.
 */
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
    public class ConnectivityIos
    {
        public static void init()
        {

        }

        public static bool isConnected()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static bool isConnectedWifi()
        {
            // Reachability does not tell the kind of link apart here, so this check and the mobile
            // and fast checks return the same result as isConnected: true whenever any network is
            // reachable.
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static bool isConnectedMobile()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static bool isConnectedFast()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
