/*
 * Nudges a follow point along its local z whenever the car's gear number changes, using a tween
 * that plays shiftCurve over shiftTime.
 */
using DG.Tweening;
using UnityEngine;


public class CarFollowPointMover : MonoBehaviour {
    public CarHolder car;

    /// <summary>
    /// Starts at 0, so a car already in another gear triggers one animation on the first Update.
    /// </summary>
    private int lastGear;
    public Transform point;

    public AnimationCurve shiftCurve;
    public float shiftTime = 0.5f;
    public float shiftAmplitude = 1f;
    public float shiftSpeed = 1f;
    private Tweener shiftTween;
    private float lastFrameVal;

    private Vector3 initialPointPosition;

    private void Start() {
        if(!car) car = GetComponent<CarHolder>();
        initialPointPosition = point.localPosition;
    }

    private void Update() {
      if (car) {
        if (lastGear != car.GearNum) {
              AnimateForGearShift();
              lastGear = car.GearNum;
        }
      }
    }

    private void AnimateForGearShift() {
        // A new shift kills the running tween so that only one tween drives the point.
        if (shiftTween != null && shiftTween.IsActive()) {
            shiftTween.Kill();
        }
        shiftTween = DOTween.To(AnimShift, 0f, 1f, shiftTime);
    }

    private void AnimShift(float progress) {
        float currentShiftVal = shiftCurve.Evaluate(progress);

        float target = currentShiftVal * shiftAmplitude;

        // Smooths toward the curve value by deltaTime*shiftSpeed. The offset is always added to
        // the starting z, never accumulated.
        target = Mathf.Lerp(lastFrameVal, target, Time.deltaTime * shiftSpeed);
        lastFrameVal = target;
        point.SetLocalPositionZ(initialPointPosition.z + target);
    }
}
