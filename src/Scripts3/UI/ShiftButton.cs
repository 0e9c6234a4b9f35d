/*
 * Shows the quality of the last gear shift through a glow sprite and an underlay sprite. SetShift
 * maps a shift type to a state index, and the touch handlers swap the underlay between the pressed
 * and released sprites for that index. All three sprite arrays share this indexing and need at
 * least four entries.
 */
using UnityEngine;

public class ShiftButton : MultiTouchButton {
	
	public bool pressable = true;
	public bool isPressed = false;

	public SpriteRenderer underlay;
	public Sprite[] pressedSprites;
	public Sprite[] releasedSprites;

	public SpriteRenderer glowUnderlay;
	public Sprite[] glowSprites;

	/// <summary>
	/// Starts at 0 until SetShift is first called.
	/// </summary>
	private int currentState;

	public void SetShift(Car.ShiftType shiftType) {
		switch (shiftType) {
		// Early and Good share state 1, and any type not listed leaves the state unchanged.
		case Car.ShiftType.VeryEarly:
			SetState(0);
			break;
		case Car.ShiftType.Early:
		case Car.ShiftType.Good:
			SetState(1);
			break;
		case Car.ShiftType.Perfect:
			SetState(2);
			break;
		case Car.ShiftType.Late:
			SetState(3);
			break;
		}
	}

	private void SetState(int state) {
		currentState = state;
		glowUnderlay.sprite = glowSprites[ currentState ];
		// Keeps the underlay matched to the current touch when the state changes mid-press.
		if (isPressed) {
			underlay.sprite = pressedSprites[ currentState ];
		}
		else {
			underlay.sprite = releasedSprites[ currentState ];
		}
	}

	public override void OnTouchDown (Vector2 position) {
		if (pressable) {
			base.OnTouchDown(position);
			underlay.sprite = pressedSprites[ currentState ];
			isPressed = true;
		}
	}
	
	public override void OnTouchUp(Vector2 position) {
		if (pressable) {
			base.OnTouchUp(position);
			underlay.sprite = releasedSprites[ currentState ];
		}
		isPressed = false;
	}

	public void SetActive(bool active) {
		this.gameObject.SetActive(active);
	}
}
