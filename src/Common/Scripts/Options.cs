/*
 * Keeps music, sound and notification settings in static fields, saves them to PlayerPrefs and
 * raises change events for listeners. The volume getters report 0 while muted. The stored volumes
 * stay untouched, so unmuting restores them. The Enabled setters and NotificationsEnabled save at
 * once, while the raw volume setters and Mute do not.
 */
using EventExtensions;
using System;
using MIVEFEN.Ads;
using UnityEngine;


public static class Options
{
	public static event EventExtensions.EventDelegate MusicVolumeChangedEvent;
	public static event EventExtensions.EventDelegate SoundVolumeChangedEvent;
	
	/// <summary>
	/// Mute is not persisted, and setting it fires both events even when the value is unchanged.
	/// </summary>
	public static bool Mute
	{
		get { return mute; }
		set 
		{
			mute = value; 
			EventExtensions.EventExtensions.Fire(MusicVolumeChangedEvent);
			EventExtensions.EventExtensions.Fire(SoundVolumeChangedEvent);
		}
	}
	
	public static float MusicVolume
	{
		get { return mute ? 0 : musicVolume; }
		set
		{
			// The event fires only on an actual change.
			if(musicVolume != value)
			{
				musicVolume = value;
				EventExtensions.EventExtensions.Fire(MusicVolumeChangedEvent);
			}
		}
	}
	
	public static bool MusicEnabled
	{
		// Reads the effective volume, so muted audio reports disabled.
		get { return !Mathf.Approximately(MusicVolume, 0); }
		set
		{
			// Enabling always restores the default volume of 1, not a previous custom level.
			MusicVolume = value ? DefaultMusicVolume : 0;
			Save();
		}
	}
	
	public static float SoundVolume
	{
		get { return mute ? 0 : soundVolume; }
		set
		{
			if(soundVolume != value)
			{
				soundVolume = value;
				EventExtensions.EventExtensions.Fire(SoundVolumeChangedEvent);
			}
		}
	}
	
	public static bool SoundEnabled
	{
		get { return !Mathf.Approximately(SoundVolume, 0); }
		set
		{
			SoundVolume = value ? DefaultSoundVolume : 0;
			Save();
		}
	}

	public static bool NotificationsEnabled
	{
		get { return notificationsEnabled; }
		set
		{
			notificationsEnabled = value;
			Save();
		}
	}
	
	private static float musicVolume = DefaultMusicVolume;
	private static float soundVolume = DefaultSoundVolume;
	private static bool notificationsEnabled = DefaultNotifications;
	
	private static bool mute;

	private const string MusicVolumePrefsKey = "OptionsMusicVol";
	private const string SoundVolumePrefsKey = "OptionsSoundVol";
	private const string NotificationPrefsKey = "NotifEnabled";

	private const float DefaultMusicVolume = 1;
	private const float DefaultSoundVolume = 1;
	private const bool DefaultNotifications = true;
	
	
	public static void Save()
	{
		PlayerPrefs.SetFloat(MusicVolumePrefsKey, musicVolume);
		PlayerPrefs.SetFloat(SoundVolumePrefsKey, soundVolume);
		PlayerPrefs.SetInt(NotificationPrefsKey, notificationsEnabled.ToBit());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Restores the defaults without firing events or saving.
	/// </summary>
	public static void Reset()
	{
		musicVolume = DefaultMusicVolume;
		soundVolume = DefaultSoundVolume;
		notificationsEnabled = DefaultNotifications;
	}

	public static void Load()
	{
		try
		{
			// Stored volumes are clamped to 0..1; any exception while reading falls back to Reset.
			musicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(MusicVolumePrefsKey, DefaultMusicVolume));
			soundVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(SoundVolumePrefsKey, DefaultSoundVolume));
			notificationsEnabled = PlayerPrefs.GetInt(NotificationPrefsKey, DefaultNotifications.ToBit()) == 1;
		}
		catch (Exception)
		{
			Reset();
		}
	}
}
