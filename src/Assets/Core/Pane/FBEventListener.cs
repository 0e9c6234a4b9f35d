using System;
using Prime31;
using UnityEngine;

/// <summary>
/// Hands the Facebook plugin's events on to the game while it is enabled (it lives on SocialMedia's object).
/// </summary>
public class FBEventListener : MonoBehaviour
{
	// The player is logged in to Facebook.
	public static event Action sessionOpened;

	void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += SessionOpenedEvent;
	}

	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= SessionOpenedEvent;
	}

	void SessionOpenedEvent()
	{
		if (sessionOpened != null)
			sessionOpened();
	}
}
