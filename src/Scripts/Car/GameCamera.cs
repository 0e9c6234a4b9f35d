/*
 * Publishes this object's camera as GameCamera.current while enabled, and on disable clears it
 * only if it is still this camera.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public static Camera current;

    private void OnEnable()
    {
        current = GetComponent<Camera>();
    }

    private void OnDisable()
    {
        if (current == GetComponent<Camera>())
            current = null;
    }
}
