/*
 * Wraps an AudioSource so that its volume follows the global sound volume option, and so that
 * resuming restarts only sounds that were actually playing.
 */
using UnityEngine;

public class CarAudioSource : MonoBehaviour {
    public AudioSource source;
    bool isPaused;

    float baseVolume = 1f;

    void Awake() {
        if (source == null) source = GetComponent<AudioSource>();
        // The inspector volume is kept as the base that every Volume assignment scales.
        baseVolume = source.volume;

        Volume = 1f;
    }

    public float Volume {
        get {
            return source.volume;
        }
        // For example, base 0.8, value 1 and an option of 0.5 give 0.4. The getter returns this
        // final volume, not the value that was set.
        set {
            source.volume = Mathf.Clamp01(baseVolume * value * Options.SoundVolume);
        }
    }

    public bool Looping {
        get {
            return source.loop;
        }
        set { source.loop = value; }
    }

    public float Pitch {
        get {
            return source.pitch;
        }
        set {
            source.pitch = value;
        }
    }

    public bool IsPlaying {
        get {
            return source.isPlaying;
        }
    }

    public float ClipLength {
        get {
            return source.clip.length;
        }
    }

    public void Play() {
        source.Play();
        isPaused = false;
    }

    public void Pause() {
        // Remembers whether the clip was playing, so Resume does not start a sound that was
        // stopped.
        this.isPaused = source.isPlaying;
        source.Pause();
    }

    public void Resume() {
        if (this.isPaused) source.Play();
    }

    public void Stop() {
        source.Stop();
    }

    public void SetClip(AudioClip clip) {
        source.clip = clip;
    }
}
