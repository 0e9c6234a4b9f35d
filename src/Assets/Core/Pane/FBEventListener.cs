/*
 * Re-raises the Facebook session-opened event as a static event, but only while this component is
 * enabled.
 */
using System;
using Prime31;
using UnityEngine;

public class FBEventListener : MonoBehaviour
{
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
