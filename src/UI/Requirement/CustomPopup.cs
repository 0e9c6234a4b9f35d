/*
 * A Popup subclass that adds nothing, with empty Start and Update.
 */
using UnityEngine;

public class CustomPopup : Popup
{
	void Start()
	{
	}

	void Update()
	{
	}
}
