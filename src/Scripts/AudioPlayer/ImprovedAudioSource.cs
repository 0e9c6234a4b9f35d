using UnityEngine;
using TB.Core;
using System;

/// <summary>
/// Improves the usual audio source playing music of a given type. (Type create dependence on player preferences). 
/// Named improved because it adds scene lifetime control feature. When user exit from current game, it is destroyed automatically.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ImprovedAudioSource : MonoBehaviour
{
	public AudioType type;

	private AudioSource source;
	private float baseVolume;
	private float volumeFactor = 1f;
	private float optionsVolume;
	
	private bool initialized;

	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Guarded because Awake and callers can both run Init; a second run would subscribe twice
		// and take the scaled volume as base.
		if (!initialized)
		{
			if (!source)
				source = GetComponent<AudioSource>();
			baseVolume = source.volume;
		
			if (type == AudioType.MUSIC)
			{
				optionsVolume = Options.MusicVolume;
				Options.MusicVolumeChangedEvent += VolumeChanged;
			}
			else
			{
				optionsVolume = Options.SoundVolume;
				Options.SoundVolumeChangedEvent += VolumeChanged;
			}
		
			RefreshVolume();
			
			initialized = true;
		}
	}

	public void Play()
	{
		source.Play();
	}

	public void Pause()
	{
		source.Pause();
	}

	public AudioClip Clip
	{
		get { return source.clip; }
		set { source.clip = value; }
	}

	/// <summary>
	/// A factor applied on top of the options volume, not an absolute volume.
	/// </summary>
	public float Volume
	{
		get { return volumeFactor; }
		set
		{
			volumeFactor = value;
			RefreshVolume();
		}
	}

	public bool IsPlaying
	{
		get { return source.isPlaying; }
	}
	
	public AudioSource Source
	{
		get { return source; }
	}

	public void Stop()
	{
		source.Stop();
	}

	private void VolumeChanged()
	{
		optionsVolume = type == AudioType.MUSIC ? Options.MusicVolume : Options.SoundVolume;
		
		RefreshVolume();
	}
	
	private void RefreshVolume()
	{
		// Base 0.8, options 0.5 and factor 1 give 0.4.
		source.volume = baseVolume * optionsVolume * volumeFactor;
	}
	
	public void Cleanup()
	{
		// The event is picked by the current type, which matches Init only while type is
		// unchanged.
		if (type == AudioType.MUSIC)
			Options.MusicVolumeChangedEvent -= VolumeChanged;
		else
			Options.SoundVolumeChangedEvent -= VolumeChanged;
	}
	
	void OnDestroy()
	{
		Cleanup();
	}
}
