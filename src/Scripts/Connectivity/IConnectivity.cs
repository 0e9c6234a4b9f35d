/*
 * Connectivity contract with init, register and deregister calls and checks for any, wifi, mobile
 * and fast connections.
 */
namespace MIVEFEN.Connectivity.Internal
{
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
