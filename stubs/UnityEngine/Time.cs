// Stand-in for UnityEngine.Time: the game clock, moved by the frame loop; realtimeSinceStartup is the wall clock.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static readonly double startedAgo = (DateTime.Now - Process.GetCurrentProcess().StartTime).TotalSeconds;
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        // Real seconds since the program started, as on a device.
        public static float realtimeSinceStartup { get { return (float)(startedAgo + clock.Elapsed.TotalSeconds); } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledTime += seconds;
            deltaTime = seconds * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }
}
