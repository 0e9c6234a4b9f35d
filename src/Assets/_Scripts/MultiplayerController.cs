using System.IO;
using UnityEngine;

/// <summary>
/// Ranking races against other players' times from the platform's leaderboards: usable while the player is signed in
/// to the game services and online. A multiplayer race keeps the opponent set on its race data.
/// </summary>
public class MultiplayerController
{
	private const string RankingLeaderboardPrefix = "ranking_tier_";

	public static MultiplayerController instance;

	/// <summary>
	/// The signed-in player's picture, once the platform has given it.
	/// </summary>
	public Texture2D playerAvatarTex;

	/// <summary>
	/// The race being set up is a restart of the last one: it keeps its opponent.
	/// </summary>
	public static bool RaceWasRestarted;

	/// <summary>
	/// Tiers whose ranking leaderboard has been loaded (tiers 1..loadedLeaderboards).
	/// </summary>
	public static int loadedLeaderboards;

	public static void Init()
	{
		instance = new MultiplayerController();
		loadedLeaderboards = 0;
		RaceWasRestarted = false;
	}

	/// <summary>
	/// The leaderboard that ranks the players of a tier's ranking races.
	/// </summary>
	public static string GetLeaderboardIdForTier(int tier)
	{
		return RankingLeaderboardPrefix + tier;
	}

	/// <summary>
	/// A picture the platform saved as a PNG file.
	/// </summary>
	public static Texture2D LoadPNG(string path)
	{
		var texture = new Texture2D(2, 2);
		if (File.Exists(path))
			texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	public static bool CanUseMultiplayer()
	{
		return GameServices.IsPlayerAuthenticated() && Device.IsConnected();
	}

	/// <summary>
	/// Starts the race against its leaderboard opponent; false when that tier's leaderboard is not loaded.
	/// </summary>
	public static bool GoRaceMultiplayer(RaceData raceData)
	{
		if (!CanUseMultiplayer() || raceData.opponent == null || loadedLeaderboards < raceData.Tier)
			return false;

		RaceWasRestarted = false;
		MenuControl.instance.GoRace(raceData);
		return true;
	}
}
