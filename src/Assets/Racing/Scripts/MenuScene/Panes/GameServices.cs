using System;
using UnityEngine;
using Prime31;

/// <summary>
/// The platform's game services (Google Play Games through Prime31's plugin): whether the player is signed in, and what
/// is reported to them while signed in (achievements, leaderboard scores, the cloud save snapshot). Signing out turns
/// the automatic sign-in off until the player signs in again.
/// </summary>
public static class GameServices
{
	private const string AutoAuthPrefsKey = "GSAutoAuth";
	private const string AchievementBundlePrefix = "com.alraFen.thraxRush.";
	private const string TotalCashLeaderboard = "total_cash";
	private const string TimeLeaderboardPrefix = "time_";
	private const string DistanceLeaderboard = "total_distance";

	public static event Action afterSignInEvent;

	/// <summary>
	/// The save is also kept in the signed-in player's Play Games snapshot (see DistributedPrefs).
	/// </summary>
	public static bool useGoogleDrive;

	/// <summary>
	/// The progress stored with the loaded snapshot, compared with the local one to choose the newer save.
	/// </summary>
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

		if (CanAutoAuth)
			PlayGameServices.authenticate();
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
		PlayGameServices.signOut();
	}

	/// <summary>
	/// The platform's id of a game achievement.
	/// </summary>
	public static string GetAchieveBundleId(string id)
	{
		return AchievementBundlePrefix + id;
	}

	// Reports and the snapshot go to the platform, which keeps them while the player is signed in.
	public static void ReportAchiev(string bundleId)
	{
		PlayGameServices.unlockAchievement(bundleId, true);
	}

	public static void TryReportTotalCash(long totalCash)
	{
		PlayGameServices.submitScore(TotalCashLeaderboard, totalCash);
	}

	// The time goes to the leaderboard of its distance and tier (and of its distance, when the player's best), the
	// distance driven in hundredths of a mile.
	public static void TryReportTimeAndDistance(int timeMs, int tier, string carId, RaceDistance distance, float totalDistance, bool isOverallBest)
	{
		string timeLeaderboard = TimeLeaderboardPrefix + distance.ToString().ToLowerInvariant();
		PlayGameServices.submitScore(timeLeaderboard + "_tier_" + tier, timeMs);
		if (isOverallBest)
			PlayGameServices.submitScore(timeLeaderboard, timeMs);
		PlayGameServices.submitScore(DistanceLeaderboard, (long)Math.Round(totalDistance * 100));
	}

	public static void SaveSnapshot(string key, byte[] data)
	{
		PlayGameServices.saveSnapshot(key, true, data, string.Empty);
	}
}
