// Stand-in for the Fabric audio middleware's engine sound pack (Fabric.SoundPack.Engine): an inert holder that keeps, per
// event name, whether the engine sound plays and its last RPM, load and volume. Nothing is heard.
using System.Collections.Generic;

namespace Fabric
{
    public static class SoundPack
    {
        public static class Engine
        {
            sealed class State
            {
                public bool playing;
                public float rpm, load, volume = 1f;
            }

            static readonly Dictionary<string, State> events = new Dictionary<string, State>();

            static State Of(string eventName)
            {
                State s;
                if (!events.TryGetValue(eventName ?? string.Empty, out s)) events[eventName ?? string.Empty] = s = new State();
                return s;
            }

            public static void Start(string eventName) { Of(eventName).playing = true; }

            public static void Stop(string eventName) { Of(eventName).playing = false; }

            public static void SetRPM(string eventName, float rpm) { Of(eventName).rpm = rpm; }

            public static void SetLoad(string eventName, float load) { Of(eventName).load = load; }

            public static void SetVolume(string eventName, float volume) { Of(eventName).volume = volume; }
        }
    }
}
