/*
 * Turns a string state message into a boolean and rebroadcasts it on a static event;
 * ConnectivityBase.InitInternal creates the hosting GameObject and subscribes to that event.
 */
using UnityEngine;
using System;

namespace MIVEFEN.Connectivity.Internal
{
    public class NetworkStateReceiver : MonoBehaviour
    {
        public void NetworkStateChange(string isConnectedString)
        {
            if (onNetworkStateChangeEvent != null)
            {
                bool isConnected = false;
                // Only the exact text "1" means connected; any other text gives false.
                if (isConnectedString.Equals("1"))
                {
                    isConnected = true;
                }

                onNetworkStateChangeEvent(isConnected);
            }
        }

        public static event Action<bool> onNetworkStateChangeEvent;
    }
}
