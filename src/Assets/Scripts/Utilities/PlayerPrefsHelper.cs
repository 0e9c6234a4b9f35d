/*
 * Reads a stored int, using defaultValue when the key is missing, then clamps the result to [min,
 * max]; the default is clamped too.
 */
using UnityEngine;


public static class PlayerPrefsHelper
{
	public static int GetIntClamped(string key, int defaultValue, int min, int max)
	{
		return Mathf.Clamp(PlayerPrefs.GetInt(key, defaultValue), min, max);
	}
}
