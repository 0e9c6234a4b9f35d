/*
 * Horizontal roller that pages between tier panels. A drag moves only a limited distance around
 * the current tier's position. On release, a large enough drag steps one tier and reports it to
 * MapPane, and Update eases back to the chosen tier. SlowRoll tweens to a tier while the component
 * is disabled.
 */
using UnityEngine;
using DG.Tweening;

public class MapTierList : HorizontalRoller
{
    public MapPane control;

    public Transform[] tiers;
    private Vector2 initialTouchPoint;
    public int currentElementIndex;
    public float elementWidth;
    public float changeTierThreshold;

    public void SetCurrentElement(int element) {
        currentElementIndex = element;
    }

    public override void Pressed(Vector2 touchPoint) {
        base.Pressed(touchPoint);
        initialTouchPoint = touchPoint;
    }

    /// <summary>
    /// Movement is converted from pixels through camScale and the screen width, then clamped to
    /// changeTierThreshold either side of the current tier, so a single drag cannot pass a
    /// neighbouring panel.
    /// </summary>
    public override void Dragged(Vector2 touchPoint) {
        if (reverse) {
            speed -= (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
        } else {
            speed += (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
        }

        currentCoord += (touchPoint.x - lastTouchPoint.x) * 2f * camScale / Screen.width * speedFactor;
        currentCoord = Mathf.Clamp(currentCoord, GetCurrentElementPosition() - changeTierThreshold, GetCurrentElementPosition() + changeTierThreshold);

        lastTouchPoint = touchPoint;
    }

    public override void Released() {
        base.Released();
        // A drag counts once its scaled length plus 100 exceeds the threshold. Example: threshold
        // 300 and a drag of 250 give 350, so it changes tier. Dragging right goes back a tier.
        var tierDragValue = (lastTouchPoint-initialTouchPoint).x * speedFactor;
        if (Mathf.Abs(tierDragValue) + 100f > changeTierThreshold) {
            TierChanged(tierDragValue > 0 ? -1 : 1);
        }
    }

	void Update () {
		if (isHeld) {
			if ( currentCoord > end)
			{
				currentCoord = end;
				speed = 0;
			}
			else if (currentCoord < start)
			{
				currentCoord = start;
				speed = 0;
			}
		} else {
			// When released, the coordinate closes 20% of the remaining gap each frame.
			currentCoord = Mathf.Lerp(currentCoord, GetCurrentElementPosition(), 0.2f);
		}
		ApplyMove();
	}

	/// <summary>
	/// At either end the index is clamped and MapPane gets no TierChanged call.
	/// </summary>
	private void TierChanged(int change) {
        if (currentElementIndex + change < 0) {
            currentElementIndex = 0;
        } else if (currentElementIndex + change >= tiers.Length) {
            currentElementIndex = tiers.Length - 1;
        } else {
            currentElementIndex += change;
            control.TierChanged(currentElementIndex+1);
        }
    }

    public void ForceCurrentElementIndex(int elementIndex) {
        currentElementIndex = elementIndex;
        // Re-enables Update after SlowRoll has disabled it.
        enabled = true;
    }

	private float GetCurrentElementPosition() {
        // Index 0 sits at end, and each later tier sits one elementWidth lower. Example: end 0 and
        // width 10 put index 2 at -20.
        return end - (elementWidth * currentElementIndex);
	}

	public void SnapToCurrentElement() {
		currentCoord = GetCurrentElementPosition();
		ApplyMove();
	}

	public void SlowRoll(int tier, float time) {
		// Disabling stops Update's easing from fighting the tween. It stays disabled until
		// ForceCurrentElementIndex.
		this.enabled = false;
        SetCurrentElement(tier);
		DOTween.To(SlowRollMove, currentCoord, end - (elementWidth * tier), time)
            .SetEase(Ease.InOutCubic).OnComplete(SlowRollEnd);
	}

	private void SlowRollMove(float coord) {
		currentCoord = coord;
		ApplyMove();
	}

	private void SlowRollEnd() {
        control.TierChanged(currentElementIndex+1);
		control.SlowRollFinished();
	}
}
