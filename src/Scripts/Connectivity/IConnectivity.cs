namespace MIVEFEN.Connectivity.Internal
{
    // A platform's network-state plugin.
    public interface IConnectivity
    {
        void Init();
        bool IsConnected();
        bool IsConnectedWifi();
        bool IsConnectedMobile();
        bool IsConnectedFast();
        void Register();
        void Deregister();
    }
}
