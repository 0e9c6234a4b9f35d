/*
 * Serializable race opponent: name, rating, car and engine multiplier percentage.
 */
using UnityEngine;

[System.Serializable]
public class OpponentData {
	
	public string name = string.Empty;
	public int rating;
	public CarDescriptor carDesc;
	public int baseEngineMultPercent = 100;
}
