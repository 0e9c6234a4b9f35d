/*
 * Keeps one looping ambient sound player alive across scenes, created on demand under the
 * persistent anchor; callers start it, change its volume and stop it once the volume is near zero.
 */
using UnityEngine;

public class AmbientAudio : MonoBehaviour
{
    public static AmbientAudio Instance { get; private set; }

    private ImprovedAudioSource source;

    public static void EnsureCreated()
    {
        if (!Instance)
            Instance = CreationHelper.SpawnScriptInstance<AmbientAudio>(PersistentAnchor.Get());
    }

    private void Awake()
    {
        gameObject.AddComponent<AudioSource>().loop = true;
        source = gameObject.AddComponent<ImprovedAudioSource>();
    }

    public void Play()
    {
        if (!source.IsPlaying)
            source.Play();
    }

    public void SetVolume(float volume)
    {
        source.Volume = volume;
    }

    public void StopIfMute()
    {
        // Volumes below 0.01 count as silent; any louder volume leaves playback running.
        if (source.Volume < 0.01f)
            source.Stop();
    }
}
