/*
 * Spins its object about Z at one full turn a second.
 */
using UnityEngine;

public class LoadingSpinner : MonoBehaviour
{
    // Degrees a second.
    private const float Speed = 360f;

    void Update()
    {
        transform.Rotate(0f, 0f, -Speed * Time.deltaTime);
    }
}
