using System;
using UnityEngine;
using Prime31;

public static class GameServices
{
	private const string AutoAuthPrefsKey = "GSAutoAuth";
	private const string AchievementBundlePrefix = "com.alraFen.thraxRush.";

	public static event Action afterSignInEvent;

	public static bool useGoogleDrive;

	public static string snapProgress = "0";

	private static bool authenticated;
	private static bool initialized;

	public static bool CanAutoAuth
	{
		get { return PlayerPrefs.GetInt(AutoAuthPrefsKey, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(AutoAuthPrefsKey, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static void Init()
	{
		if (!initialized)
		{
			GooglePlayServicesEventListener.authenticationSucceeded += AuthenticationSucceeded;
			initialized = true;
		}
	}

	private static void AuthenticationSucceeded(string playerId)
	{
		authenticated = true;
		useGoogleDrive = true;
		CanAutoAuth = true;

		if (afterSignInEvent != null)
			afterSignInEvent();
	}

	public static bool IsPlayerAuthenticated()
	{
		return authenticated;
	}

	public static void LogOut()
	{
		authenticated = false;
		useGoogleDrive = false;
		CanAutoAuth = false;
	}

	public static string GetAchieveBundleId(string id)
	{
		return AchievementBundlePrefix + id;
	}

	// The Prime31 Play Games stand-in has no sign-in, reporting or snapshot call to send these through.
	public static void ReportAchiev(string bundleId)
	{
	}

	public static void TryReportTotalCash(long totalCash)
	{
	}

	public static void TryReportTimeAndDistance(int timeMs, int tier, string carId, RaceDistance distance, float totalDistance, bool isOverallBest)
	{
	}

	public static void SaveSnapshot(string key, byte[] data)
	{
	}
}
