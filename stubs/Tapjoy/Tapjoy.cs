// Stand-in for the Tapjoy SDK (TapjoyUnity): Connect always succeeds.

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();

        public static event OnConnectSuccessHandler OnConnectSuccess;

        static Tapjoy() { StandIn.Host.Resetting += () => IsConnected = false; }

        public static bool IsConnected { get; private set; }

        /// <summary>
        /// No network call: success is raised on the next frame.
        /// </summary>
        public static void Connect()
        {
            StandIn.SdkCallbacks.Post(() =>
            {
                if (IsConnected) return;
                IsConnected = true;
                if (OnConnectSuccess != null) OnConnectSuccess();
            });
        }
    }
}

