/*
 * Keeps a marker floating above a chosen map item and bobs its shadow in a loop. SetItem captures
 * the target, moves the marker under the target's parent so their local positions share a space,
 * and matches the target's scale. Update then re-places the marker every frame while a target
 * exists.
 */
using UnityEngine;

public class ChosenRaceIndicator : MonoBehaviour {

    private Vector3 initialScale;
    public Vector3 offset = new Vector3(0f,50f,0f);
    public Transform target;
    private float currentScaleFactor;
    public Transform shadow;
    private float shadowInitialY;
    private Vector3 shadowInitialScale;
    private Transform tf;
    private float startTime;

    private bool initialized;
    /// <summary>
    /// Caches the starting scales and the shadow height only once, so repeated SetItem calls always
    /// scale from the original values.
    /// </summary>
    private void Init() {
        if (!initialized) {
            tf = transform;
            initialScale = tf.localScale;
            shadowInitialY = shadow.localPosition.y;
            shadowInitialScale = shadow.localScale;
            initialized = true;
        }
    }

    public void SetItem(Transform target) {
        if (!initialized)
            Init();
        // Resetting the start time makes the bob restart from its rest pose for each new target.
        startTime = Time.time;
        this.target = target;
        tf.parent = target.parent;
        currentScaleFactor = target.localScale.x;
        tf.localScale = initialScale * currentScaleFactor;
        RefreshPosition();
    }

    void Update ()
    {
        if (target) {
            RefreshPosition();
        }
    }

    private void RefreshPosition() {
        // The offset grows with the target's scale. Example: offset (0,50,0) and target scale 2
        // put the marker 100 units above the target.
        tf.SetLocalPositionXY(target.localPosition + offset * currentScaleFactor);
        // The sine runs at 3 rad/s, about a 2.1 s period. The 10-unit drop is divided by the
        // marker's own y scale, and the shadow scale swings between 0.75 and 1.25 of its initial
        // size.
        shadow.SetLocalPositionY(shadowInitialY - Mathf.Sin((Time.time - startTime) * 3f) * 10f / (initialScale.y * currentScaleFactor));
        shadow.localScale = shadowInitialScale * (1f - Mathf.Sin((Time.time - startTime) * 3f) / 4f);
    }
}
