/*
 * Implements IConnectivity for builds that are neither Android nor UNITY_WSA by forwarding the
 * queries to ConnectivityIos; it sits in the global namespace.
 */
using UnityEngine;
using MIVEFEN.Connectivity.Internal;

public class ConnectivitySetterIos : IConnectivity
{
    public void Init()
    {
        ConnectivityIos.init();
    }

    public bool IsConnected()
    {
        return ConnectivityIos.isConnected();
    }

    public bool IsConnectedWifi()
    {
        return ConnectivityIos.isConnectedWifi();
    }

    public bool IsConnectedMobile()
    {
        return ConnectivityIos.isConnectedMobile();
    }

    public bool IsConnectedFast()
    {
        return ConnectivityIos.isConnectedFast();
    }

    /// <summary>
    /// There is no listener to start or stop, so pause and resume calls have no effect.
    /// </summary>
    public void Register()
    {

    }

    public void Deregister()
    {

    }
}
