/*
 * Static bridge to an Android Java plugin for leaderboard page queries, plus a Prime31 Play Games
 * call for the player's own score.
 */
using System;
using UnityEngine;

public class MultiplayerAndroid {
	static AndroidJavaClass _plugin;

	static MultiplayerAndroid() {
		// On other platforms _plugin stays null, so the plugin-backed methods are usable on
		// Android only.
		if (Application.platform != RuntimePlatform.Android) { return; }
		if (_plugin == null) {
			_plugin = new AndroidJavaClass("com.syrivex.gpsexpansion.UnityPlugin");
		}
	}

	public static void GetTopScores(string leaderboardId, Int32 iterations) {
		_plugin.CallStatic("loadTopScores", leaderboardId, iterations);
	}
	
	public static void GetCenteredScores(string leaderboardId, Int32 iterations) {
		_plugin.CallStatic("loadPlayerCenteredScores", leaderboardId, iterations);
	}

	public static void GetMoreScores(Int32 pageDirection) {
		_plugin.CallStatic("loadMoreScores", pageDirection);
	}

	public static void GetPlayerScore(string leaderboardId){
		// Loads the current player's all-time score for that leaderboard.
		Prime31.PlayGameServices.loadCurrentPlayerLeaderboardScore(leaderboardId, Prime31.GPGLeaderboardTimeScope.AllTime, false);
	}
}
