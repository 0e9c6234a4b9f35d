/*
 * Plays the first or second braking sound when StartedBraking or StartedBraking2 is invoked.
 */
using UnityEngine;

public class ResultsCarAnimCallback : MonoBehaviour
{

	public ImprovedAudioSource brakingSound;
	public ImprovedAudioSource brakingSound2;

	void StartedBraking()
	{
		brakingSound.Play();
	}

	void StartedBraking2()
	{
		brakingSound2.Play();
	}
}
