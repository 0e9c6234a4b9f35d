/*
 * Per-tier reward amounts for ideal starts, ideal shifts, wins and losses.
 */
using UnityEngine;
using System;

[Serializable]
public class VersusRaceRewardData 
{
	public int tier;

	public int versusForIdealStart;

	public int versusForIdealShift;

	public int versusForWin;

	public int versusForLoss; 
}
