//Date and time playerprefs can manipulate these data. To avoid it we save last time user turned on the game in Prefs.
//In get-property we compare current DateTime with previous one. If current time is in the past, we use previous
//datetime.
using System;
using UnityEngine;

public static class DateTimeStore
{
	private const string PrefsKey = "DTS";
	
	private static DateTime lastTime;

	/// <summary>
	/// Must run before Now is read.
	/// </summary>
	public static void Init()
	{
		Load();
	}
	
	public static DateTime Now
	{
		get
		{
			DateTime now = DateTime.Now;

			// The returned time never goes backwards, even when the device clock is set back.
			if (now < lastTime)
			{
				now = lastTime;
			}
			else if (now > lastTime)
			{
				lastTime = now;
				Save();
			}
			return lastTime;
		}
	}

	private static void Load()
	{
		// Stored as a ticks string; when it is absent, tracking starts from the current time.
		string lastSavedTime = PlayerPrefs.GetString(PrefsKey);
		if (!string.IsNullOrEmpty(lastSavedTime))
			lastTime = new DateTime(long.Parse(lastSavedTime));
		else
			lastTime = DateTime.Now; 
	}

	private static void Save()
	{
		PlayerPrefs.SetString(PrefsKey, lastTime.Ticks.ToString());
	}
}
