/*
 * Tutorial limits: allowed perfect and street race retries, and a duration.
 */
using UnityEngine;

public class TutorialData 
{
	public int maxPerfectRetries = 1;
	public int maxStreetRaceRetries = 1;
	public float changedTooFastDuration = 4f;
}
