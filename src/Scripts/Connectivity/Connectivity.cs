/*
 * Exposes the connectivity checks of ConnectivityBase through a lazily created singleton that
 * persists across scenes, and re-raises its state changes as the static networkStateChange event.
 */
using System;
using UnityEngine;
using MIVEFEN.Connectivity.Internal;

public class Connectivity : ConnectivityBase
{
    static Connectivity instance;
    public static Connectivity Instance
    {
        get
        {
            // The first access creates the instance, so IsInternetConnected works without a prior
            // Create call.
            if (instance == null)
            {
                Create();
            }
            return instance;
        }
    }

    public static void Create()
    {
        if (instance != null)
        {
            return;
        }

        instance = CreationHelper.SpawnScriptInstance<Connectivity>(null);
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;

        // InitInternal runs before Register so the platform backend is set up before it starts
        // listening.
        InitInternal();
        Register();
        onNetworkStateChangeEvent += NetworkStateChangeEvent;
    }

    public static bool IsInternetConnected()
    {
        return Instance.IsConnected();
    }

    void NetworkStateChangeEvent(bool isConnected)
    {
        if (networkStateChange != null)
        {
            networkStateChange(isConnected);
        }
    }
    public static event Action<bool> networkStateChange;
}
