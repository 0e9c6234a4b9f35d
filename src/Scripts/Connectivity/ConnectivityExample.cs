/*
 * Demo component that sets up connectivity the same way as Connectivity.Awake and draws four query
 * buttons.
 */
using UnityEngine;
using MIVEFEN.Connectivity.Internal;

public class ConnectivityExample : ConnectivityBase
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        InitInternal();
        Register();
        onNetworkStateChangeEvent += NetworkStateChangeEvent;
    }

    void OnGUI()
    {
        int col = 0;
        int row = 1;
        
        // col++ moves each following button one column to the right, so the four buttons fill
        // columns 0 to 3 of row 1.
        if (GUIGrid.Button(col++, row, "Is conn?"))
        {
        }

        if (GUIGrid.Button(col++, row, "Is conn\nWIFI?"))
        {
        }

        if (GUIGrid.Button(col++, row, "Is conn\nMobile?"))
        {
        }

        if (GUIGrid.Button(col++, row, "Is conn\nFast?"))
        {
        }
    }

    void NetworkStateChangeEvent(bool isConnected)
    {
    }
}
