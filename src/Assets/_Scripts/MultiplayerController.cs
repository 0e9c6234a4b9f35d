/*
 * Static entry points for multiplayer races: Init resets the shared instance and counters,
 * leaderboard ids are built per tier, and GoRaceMultiplayer starts a race only when the player is
 * signed in and online, has an opponent and has enough leaderboards loaded.
 */
using System.IO;
using UnityEngine;

public class MultiplayerController
{
	private const string RankingLeaderboardPrefix = "ranking_tier_";

	public static MultiplayerController instance;

	public Texture2D playerAvatarTex;

	public static bool RaceWasRestarted;

	public static int loadedLeaderboards;

	public static void Init()
	{
		instance = new MultiplayerController();
		loadedLeaderboards = 0;
		RaceWasRestarted = false;
	}

	public static string GetLeaderboardIdForTier(int tier)
	{
		// Tier 2 gives ranking_tier_2.
		return RankingLeaderboardPrefix + tier;
	}

	public static Texture2D LoadPNG(string path)
	{
		// If the file does not exist, the blank 2x2 texture is returned as it is.
		var texture = new Texture2D(2, 2);
		if (File.Exists(path))
			texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	public static bool CanUseMultiplayer()
	{
		return GameServices.IsPlayerAuthenticated() && Device.IsConnected();
	}

	public static bool GoRaceMultiplayer(RaceData raceData)
	{
		// loadedLeaderboards must reach the race's tier, e.g. a tier 3 race needs at least 3
		// loaded.
		if (!CanUseMultiplayer() || raceData.opponent == null || loadedLeaderboards < raceData.Tier)
			return false;

		RaceWasRestarted = false;
		MenuControl.instance.GoRace(raceData);
		return true;
	}
}
