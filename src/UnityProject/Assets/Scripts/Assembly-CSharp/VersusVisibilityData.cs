/*
 * Serializable pairing of a tier with a required race value.
 */
using UnityEngine;
using System;

[Serializable]
public class VersusVisibilityData 
{
	public int tier;

	public int reqRace;
}
