/*
 * A touch button that swaps underlay sprites and passes touches to the base class only while
 * pressable. SetDisabled switches that off and shows the inactive sprite.
 */
using UnityEngine;

public class NitroButton : MultiTouchButton 
{
	public bool pressable = true;

	public bool isPressed = false;

	public SpriteRenderer underlay;
	public Sprite pressedSprite;
	public Sprite releasedSprite;
	public Sprite inactiveSprite;

	public void SetDisabled()
	{	
		pressable = false;
		underlay.sprite = inactiveSprite;
	}

	/// <summary>
	/// The sprite depends only on isPressed.
	/// </summary>
	public void SetState(int state)
	{
		if (isPressed)
			underlay.sprite = pressedSprite;
		else
			underlay.sprite = releasedSprite;
	}

	public override void OnTouchDown(Vector2 position) 
	{
		if (pressable)
		{
			base.OnTouchDown(position);	
			underlay.sprite = pressedSprite;
			isPressed = true;
		}
	}
	public override void OnTouchUp(Vector2 position) 
	{
		if (pressable)
		{
			base.OnTouchUp(position);
			underlay.sprite = releasedSprite;
		}
		// Cleared on every touch up, even while not pressable, so the button cannot stay pressed
		// after being disabled.
		isPressed = false;
	}

	public void SetActive(bool active) 
	{
		gameObject.SetActive(active);
	}
}
