/*
 * Moves a temporary camera from one camera's position, rotation and field of view toward another
 * camera's over a set time, then removes itself. StartLerping creates and owns the temporary
 * camera and records where the start camera was. Each LateUpdate advances the elapsed time and
 * runs the progress through the ease curve, then through the move and rotation curves. The target
 * camera is read fresh every frame, so a moving target is followed. At full progress it destroys
 * the temporary camera, calls the callback and then destroys this component.
 */
using System;
using UnityEngine;

public class CameraLerper : MonoBehaviour
{
    private Camera lerpCamera;
    private Camera target;
    private float time;
    private float elapsed;
    private Action onFinished;
    private AnimationCurve moveCurve;
    private AnimationCurve rotationCurve;
    private AnimationCurve easeCurve;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private float startFieldOfView;

    public void StartLerping(Camera from, Camera to, float time, Action onFinished, AnimationCurve moveCurve, AnimationCurve rotationCurve, AnimationCurve easeCurve)
    {
        // This component owns the new camera object and destroys it when the move completes.
        lerpCamera = new GameObject("LerpCamera").AddComponent<Camera>();
        lerpCamera.CopyFrom(from);
        target = to;
        this.time = time;
        this.onFinished = onFinished;
        this.moveCurve = moveCurve;
        this.rotationCurve = rotationCurve;
        this.easeCurve = easeCurve;
        startPosition = from.transform.position;
        startRotation = from.transform.rotation;
        startFieldOfView = from.fieldOfView;
        elapsed = 0f;
    }

    private void LateUpdate()
    {
        // Nothing is animated before StartLerping creates the camera, or after that camera has
        // been destroyed.
        if (!lerpCamera)
            return;

        elapsed += Time.deltaTime;
        // A zero or negative time finishes on the first frame and never divides by zero. For
        // example, time 2 with elapsed 0.5 gives progress 0.25.
        float progress = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        float eased = easeCurve.Evaluate(progress);
        float move = moveCurve.Evaluate(eased);
        Vector3 targetPosition = target.transform.position;
        // Position and field of view use the same move value, so they arrive together. The
        // interpolation is not clamped, so a curve value above 1 overshoots the target.
        lerpCamera.transform.position = startPosition + (targetPosition - startPosition) * move;
        // SlerpUnclamped lets rotation curve values outside 0..1 overshoot past the target or
        // swing back before the start.
        lerpCamera.transform.rotation = Quaternion.SlerpUnclamped(startRotation, target.transform.rotation, rotationCurve.Evaluate(eased));
        lerpCamera.fieldOfView = startFieldOfView + (target.fieldOfView - startFieldOfView) * move;

        if (progress >= 1f) {
            Destroy(lerpCamera.gameObject);
            lerpCamera = null;
            if (onFinished != null)
                onFinished();
            // Removing the component stops further LateUpdates, so each component handles one
            // transition.
            Destroy(this);
        }
    }
}
