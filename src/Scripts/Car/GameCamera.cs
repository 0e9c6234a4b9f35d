using UnityEngine;

// Marks the camera the game is being seen through: the one whose GameCamera was enabled last.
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
