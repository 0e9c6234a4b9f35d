/*
 * Turns a horizontal drag into upgrade navigation.
 */
using UnityEngine;

public class UpgradeSwipe : Touchable {
	public UpgradePane control;

	Vector2 initialPos;
	public float screenPercentThreshold;
	public override void OnTouchDown() {
		base.OnTouchDown();

		initialPos = Input.mousePosition;
	}
	public override void OnTouchUp () {
		base.OnTouchUp();

		Vector2 finalPos = Input.mousePosition;
		// The drag is measured as a fraction of screen width: a threshold of 0.2 on a 1000 px
		// screen needs more than 200 px. A rightward drag calls Next, a leftward one Prev.
		float directionComp = (finalPos.x - initialPos.x) / Screen.width;
		if(Mathf.Abs(directionComp) > screenPercentThreshold) {
			if(directionComp > 0) {
                control.NextUpgradeAction();
			}
			else {
                control.PrevUpgradeAction();
			}
		}
	}
}
