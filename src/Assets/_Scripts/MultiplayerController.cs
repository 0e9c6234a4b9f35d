/// <summary>
/// Ranking races against other players' times from the platform's leaderboards: usable while the player is signed in
/// to the game services and online. A multiplayer race keeps the opponent set on its race data.
/// </summary>
public static class MultiplayerController
{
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
		loadedLeaderboards = 0;
		RaceWasRestarted = false;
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
