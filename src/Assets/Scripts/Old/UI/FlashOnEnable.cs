/*
 * Each time this object is enabled, it asks the first RaceUI found to flash for time seconds.
 */
using UnityEngine;

public class FlashOnEnable : MonoBehaviour 
{
	public float time = 0.5f;

	void OnEnable() 
	{
		RaceUI ui = FindObjectOfType<RaceUI>();

		if (ui)
		{
			ui.Flash(time);
		}
	}
}
