/*
 * Serializable per-tier list of streak reward values.
 */
using UnityEngine;
using System;

[Serializable]
public class VersusStreakData 
{
	public int tier;

	public int[] rewards;
}
