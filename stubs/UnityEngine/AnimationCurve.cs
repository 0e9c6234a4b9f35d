// Stand-in for UnityEngine.AnimationCurve and Keyframe: linear between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() { keys = new Keyframe[0]; }

        /// <summary>
        /// Ignores tangents, unlike Unity: keys (0,0) and (2,4) give exactly 1 at time 0.5.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            int last = keys.Length - 1;
            if (time >= keys[last].time) return keys[last].value;
            for (int i = 1; i <= last; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span > 0f ? a.value + (b.value - a.value) * ((time - a.time) / span) : b.value;
                }
            }
            return keys[last].value;
        }
    }
}
