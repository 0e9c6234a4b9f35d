/*
 * Fades a flare's alpha in and out depending on whether the camera can see it. Every eachFrames
 * fixed steps, a coroutine casts a ray from the flare toward the current game camera and sets a
 * target alpha and fade speed. LateUpdate then lerps the material alpha toward that target each
 * frame. ForceVisible shows the flare at full alpha, and if it is called before Start, the check
 * never starts.
 */
using System.Collections;
using UnityEngine;

public class CarFlare : MonoBehaviour {
    Transform tf;
    Renderer r;
    Material mat;
    Color currColor;
    int frame = 0;
    bool isVisible = false;
    public LayerMask layerMask;
    int layerMaskInt;
    public int eachFrames;
    public bool loggingEnabled;

    bool initialized = false;
    float targetAlpha = 1f;

    float fadeSpeed = 3f;

    bool forcedOn;

    #region Coroutines-implementation
    void Start() {
        Init ();
        if (!forcedOn) this.StartCoroutine (Check);
    }

    void Init() {
        if (!initialized) {
            tf = transform;
            r = GetComponent<Renderer> ();
            mat = r.material;
            currColor = mat.color;
            // Alpha starts at 0, so the flare fades in toward the initial target of 1.
            currColor.a = 0;
            layerMaskInt = (int)layerMask;
            initialized = true;
        }
    }

	IEnumerator Check () {
        while (true) {
            yield return new WaitForFixedUpdate ();
            frame++;
            bool changed = false;
            if (frame >= eachFrames) {
                frame -= eachFrames;

                Camera cam = GameCamera.current;
                if (cam) {
                    Vector3 pos = tf.position;

                    RaycastHit hit;
                    // A hit within 40 units on the layer mask means the flare is blocked from the
                    // camera.
                    bool hitObject = Physics.Raycast (pos, cam.transform.position - pos, out hit, 40, layerMaskInt);
                    // This is true only when the new visibility differs from the stored one.
                    if (isVisible ^ !hitObject) {
                        changed = true;
                        isVisible = !hitObject;
                    }
                }

                if (changed) {
                    targetAlpha = (isVisible ? 1f : 0f);
                    fadeSpeed = (isVisible ? 15f : 30f);
                }
            }
        }
    }
    #endregion

    void LateUpdate() {
        currColor.a = Mathf.Lerp (currColor.a, targetAlpha, Time.deltaTime * fadeSpeed);
        mat.color = currColor;
    }

    public void ForceVisible() {
        isVisible = true;
        forcedOn = true;
        Init ();
        currColor.a = 1;
        mat.color = currColor;
    }
}
