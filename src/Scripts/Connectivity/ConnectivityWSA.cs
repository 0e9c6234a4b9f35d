/*
 * Reports connectivity on Windows Store builds from Application.internetReachability. Init,
 * Register and Deregister do nothing, since no listener is kept here.
 */
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
    public class ConnectivityWSA
    {
        public static void Init()
        {

        }

        public static bool IsConnected()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// The wifi, mobile and fast checks all reduce to the same reachability test, so each is
        /// true whenever any network is reachable.
        /// </summary>
        public static bool IsConnectedWifi()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static bool IsConnectedMobile()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static bool IsConnectedFast()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Register()
        {

        }

        public static void Deregister()
        {

        }
    }
}
