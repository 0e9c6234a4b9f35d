/*
 * Extends race data for versus races with a replay, a bet, a streak reward and both players'
 * avatar sprites.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class VersusRaceData : RaceData
{
	public VersusReplay replay;

	public int betValue;

	public Reward streakReward;

	public Sprite playerAvatarSprite;

	public Sprite opponentAvatarSprite;

	public override RaceVariant Variant
	{
		get
		{
			return RaceVariant.Versus;
		}
	}

	/// <summary>
	/// Destroys both avatar sprites and clears the references, so they are not destroyed twice.
	/// </summary>
	public void Cleanup()
	{
		if ((bool)playerAvatarSprite)
		{
			UnityEngine.Object.Destroy(playerAvatarSprite);
			playerAvatarSprite = null;
		}
		if ((bool)opponentAvatarSprite)
		{
			UnityEngine.Object.Destroy(opponentAvatarSprite);
			opponentAvatarSprite = null;
		}
	}
}
