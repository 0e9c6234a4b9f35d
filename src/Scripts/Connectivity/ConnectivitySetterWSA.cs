/*
 * Implements IConnectivity for Windows Store builds, where ConnectivityBase picks it under
 * UNITY_WSA, by forwarding calls to ConnectivityWSA.
 */
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
    public class ConnectivitySetterWSA : IConnectivity
    {
        public void Init()
        {
            ConnectivityWSA.Init();
        }

        public bool IsConnected()
        {
            return ConnectivityWSA.IsConnected();
        }

        public bool IsConnectedWifi()
        {
            return ConnectivityWSA.IsConnectedWifi();
        }

        public bool IsConnectedMobile()
        {
            return ConnectivityWSA.IsConnectedMobile();
        }

        /// <summary>
        /// Returns false without asking ConnectivityWSA, so the fast check is false even when a
        /// network is reachable.
        /// </summary>
        public bool IsConnectedFast()
        {
            return false;
        }

        public void Deregister()
        {
            ConnectivityWSA.Deregister();
        }

        public void Register()
        {
            ConnectivityWSA.Register();
        }
    }
}
