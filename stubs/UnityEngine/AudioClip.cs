// Stand-in for UnityEngine.AudioClip: a sound asset with its length in seconds (0 for missing art).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }

        public float length { get; internal set; }
    }
}
