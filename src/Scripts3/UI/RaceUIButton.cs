/*
 * Forwards touches to the base button only while pressable, and during a touch shrinks to 90
 * percent of its starting scale and flags itself pressed.
 */
using UnityEngine;

public class RaceUIButton : MultiTouchButton {
	
	public bool pressable = true;
	public bool isPressed = false;
	
	private Vector3 initialSize;

	/// <summary>
	/// Scale is captured once, so each press scales from the original size rather than compounding.
	/// </summary>
	private void Awake() {
		initialSize = transform.localScale;
	}
	
	public override void OnTouchDown (Vector2 position) {
		if (pressable) {
			base.OnTouchDown(position);
			transform.localScale = initialSize*0.9f;
			isPressed = true;
		}
	}
	
	public override void OnTouchUp(Vector2 position) {
		if (pressable) {
			base.OnTouchUp(position);
			transform.localScale = initialSize;
		}
		isPressed = false;
	}

	public void SetActive(bool active) {
		this.gameObject.SetActive(active);
	}
}
