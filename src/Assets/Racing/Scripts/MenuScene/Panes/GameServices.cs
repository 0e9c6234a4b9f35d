/*
 * Static wrapper around Google Play Games. Init subscribes once to sign-in success and signs in
 * automatically unless the player logged out earlier. Sign-in success marks the player
 * authenticated, enables Drive use and auto sign-in, then raises afterSignInEvent. LogOut reverses
 * all three and signs out. The remaining methods submit achievements, leaderboard scores and
 * snapshots.
 */
using System;
using UnityEngine;
using Prime31;

public static class GameServices
{
	private const string AutoAuthPrefsKey = "GSAutoAuth";
	private const string AchievementBundlePrefix = "com.alraFen.thraxRush.";
	private const string TotalCashLeaderboard = "total_cash";
	private const string TimeLeaderboardPrefix = "time_";
	private const string DistanceLeaderboard = "total_distance";

	public static event Action afterSignInEvent;

	public static bool useGoogleDrive;

	public static string snapProgress = "0";

	private static bool authenticated;
	private static bool initialized;

	public static bool CanAutoAuth
	{
		// Defaults to true, so a fresh install signs in automatically.
		get { return PlayerPrefs.GetInt(AutoAuthPrefsKey, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(AutoAuthPrefsKey, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static void Init()
	{
		// Repeated Init calls never subscribe the handler twice, but each call can retry sign-in.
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

	public static string GetAchieveBundleId(string id)
	{
		// Appends the id to a fixed prefix.
		return AchievementBundlePrefix + id;
	}

	public static void ReportAchiev(string bundleId)
	{
		PlayGameServices.unlockAchievement(bundleId, true);
	}

	public static void TryReportTotalCash(long totalCash)
	{
		PlayGameServices.submitScore(TotalCashLeaderboard, totalCash);
	}

	// The distance driven in hundredths of a mile.
	public static void TryReportTimeAndDistance(int timeMs, int tier, string carId, RaceDistance distance, float totalDistance, bool isOverallBest)
	{
		// Board names come from the lowercased distance. For example, Half at tier 3 submits to
		// time_half_tier_3, and also to time_half when isOverallBest is set.
		string timeLeaderboard = TimeLeaderboardPrefix + distance.ToString().ToLowerInvariant();
		PlayGameServices.submitScore(timeLeaderboard + "_tier_" + tier, timeMs);
		if (isOverallBest)
			PlayGameServices.submitScore(timeLeaderboard, timeMs);
		// Scaled by 100 and rounded. For example, 2.5 gives 250.
		PlayGameServices.submitScore(DistanceLeaderboard, (long)Math.Round(totalDistance * 100));
	}

	public static void SaveSnapshot(string key, byte[] data)
	{
		PlayGameServices.saveSnapshot(key, true, data, string.Empty);
	}
}
