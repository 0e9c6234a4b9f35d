/*
 * Per-tier leaderboard id, with counts of top, above and below players displayed.
 */
using UnityEngine;
using System;

[Serializable]
public class VersusLeaderboardData
{
	public string id;

	public int tier;

	public int displayPlayersTopCount;

	public int displayPlayersAboveCount;

	public int displayPlayersBelowCount;
}
