/*
 * Serializable leaderboard entry: ids, name, position, points and a local-player flag.
 */
using UnityEngine;
using System;

[Serializable]
public class VersusLeaderboardPlayer 
{
	public string id;

	public string facebookId;

	public int pos;

	public string name;

	public int points;

	public bool isLocal;
}
