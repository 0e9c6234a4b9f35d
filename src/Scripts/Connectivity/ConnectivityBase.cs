using System;
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
    public class ConnectivityBase : MonoBehaviour
    {
        static string logTag = "[ConnectivityBase] ";
        IConnectivity connectivity =
#if UNITY_WSA
            new ConnectivitySetterWSA();
#else
            Application.platform == RuntimePlatform.Android ? (IConnectivity)new ConnectivitySetterAndroid() : new ConnectivitySetterIos();
#endif

        protected void InitInternal()
        {
            NetworkStateReceiver networkStateReceiver = FindObjectOfType<NetworkStateReceiver>();
            if (networkStateReceiver == null)
            {
                GameObject go = new GameObject("NetworkStateReceiver");
                GameObject.DontDestroyOnLoad(go);
                go.AddComponent<NetworkStateReceiver>();
            }

            NetworkStateReceiver.onNetworkStateChangeEvent += OnNetworkStateChangeEvent;

            connectivity.Init();
        }

        protected bool IsConnected()
        {
            return connectivity.IsConnected();
        }

        protected bool IsConnectedWifi()
        {
            return connectivity.IsConnectedWifi();
        }

        protected bool IsConnectedMobile()
        {
            return connectivity.IsConnectedMobile();
        }

        protected bool IsConnectedFast()
        {
            return connectivity.IsConnectedFast();
        }

        protected void Deregister()
        {
            connectivity.Deregister();
        }

        protected void Register()
        {
            connectivity.Register();
        }

        void OnNetworkStateChangeEvent(bool isConnected)
        {
            if (onNetworkStateChangeEvent != null)
            {
                onNetworkStateChangeEvent(isConnected);
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                Deregister();
            }
            else
            {
                Register();
            }
        }

        public static event Action<bool> onNetworkStateChangeEvent;
    }
}
