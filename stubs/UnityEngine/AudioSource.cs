// Stand-in for UnityEngine.AudioSource: makes no sound; keeps its settings and whether it plays.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || !clip) return false;
                if (loop || pitch == 0f) return true;
                // By clock alone: a 2 s clip at pitch 2 plays for 1 s.
                return (Time.unscaledTime - startedAt) * Math.Abs(pitch) <= clip.length;
            }
        }

        public void Play()
        {
            playing = clip;
            startedAt = Time.unscaledTime;
        }

        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }
}
