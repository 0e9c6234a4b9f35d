/*
 * Adapts the static ConnectivityAndroid bridge to the IConnectivity interface used by
 * ConnectivityBase, forwarding each call unchanged.
 */
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
    public class ConnectivitySetterAndroid : IConnectivity
    {
        public void Init()
        {
            // Running Init here creates the Java class handle that Register and Deregister need,
            // because those two do not create it themselves.
            ConnectivityAndroid.Init();
        }

        public bool IsConnected()
        {
            return ConnectivityAndroid.IsConnected();
        }

        public bool IsConnectedWifi()
        {
            return ConnectivityAndroid.IsConnectedWifi();
        }

        public bool IsConnectedMobile()
        {
            return ConnectivityAndroid.IsConnectedMobile();
        }

        public bool IsConnectedFast()
        {
            return ConnectivityAndroid.IsConnectedFast();
        }

        public void Deregister()
        {
            ConnectivityAndroid.Deregister();
        }

        public void Register()
        {
            ConnectivityAndroid.Register();
        }
    }
}
