/*
 * Spins a preview pivot around its y axis. It turns by autoSpeed degrees every frame until
 * touched, then follows horizontal drags, and a tap shorter than 0.1 seconds resumes the automatic
 * spin.
 */
using UnityEngine;

public class TouchRotator : MonoBehaviour
{
    public Transform pivot;
    private bool autoOn = true;
    public float autoSpeed = 10.0f;
    public float swipeSpeed = 10.0f;
    private float timeHeld;
    private Vector2 lastMousePos;

    // Update is called once per frame
    void Update()
    {
        if (autoOn) ChangeRotBy(autoSpeed);
    }

    void ChangeRotBy(float coord)
    {
        Vector3 rotVec = pivot.localEulerAngles; ;
        rotVec.y += coord;
        pivot.eulerAngles = rotVec;
    }

    void OnMouseDown()
    {
        autoOn = false;
        timeHeld = Time.time;
        lastMousePos = Input.mousePosition;
    }

    void OnMouseDrag()
    {
        Vector2 mousePos = Input.mousePosition;
        Vector2 comparePos = mousePos  - lastMousePos;
        // A drag across half the screen width with swipeSpeed 10 adds 5 degrees.
        ChangeRotBy(comparePos.x / (float)Screen.width * swipeSpeed);
        lastMousePos = mousePos;
    }

    void OnMouseUp()
    {
        if ((Time.time - timeHeld) < 0.1f)
        {
            autoOn = true;
        }
    }
}
