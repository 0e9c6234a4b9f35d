// Stand-in for the Fabric audio middleware's engine sound pack (Fabric.SoundPack.Engine): inert. Nothing is heard.
namespace Fabric
{
    public static class SoundPack
    {
        public static class Engine
        {
            public static void Start(string eventName) { }

            public static void Stop(string eventName) { }

            public static void SetRPM(string eventName, float rpm) { }

            public static void SetLoad(string eventName, float load) { }

            public static void SetVolume(string eventName, float volume) { }
        }
    }
}
