/*
 * Turns finger drags into a damped scroll coordinate clamped between start and end. Pressed zeroes
 * speed and records the touch, Dragged adds the finger's movement times normalizeFactor to speed,
 * and Update damps speed, advances the coordinate, clamps it and calls ApplyMove, which subclasses
 * override to move something. Init must run first, since InternalInit reads the starting
 * coordinate through tf.
 */
using UnityEngine;

public class Roller : MonoBehaviour
{
    /// <summary>
    /// Per-frame speed multipliers: a held roller keeps 70% each frame so it stops quickly under a
    /// still finger, a released one keeps 90% and glides.
    /// </summary>
    private const float HeldDamping = 0.7f;
    private const float ReleasedDamping = 0.9f;

    public float start;
    public float end;
    // Speed gained for each screen pixel the finger moves.
    public float normalizeFactor = 0.2f;

    protected Transform tf;
    protected float currentCoord;
    protected float speed;
    protected bool isHeld;
    protected Vector2 lastTouchPoint;

    public virtual void Init()
    {
        tf = transform;
        InternalInit();
    }

    protected virtual void InternalInit()
    {
        currentCoord = AlongAxis(tf.localPosition);
        speed = 0f;
        isHeld = false;
    }

    /// <summary>
    /// Measures along x; subclasses override this to use another component of the point.
    /// </summary>
    protected virtual float AlongAxis(Vector2 point)
    {
        return point.x;
    }

    public virtual void Pressed(Vector2 touchPoint)
    {
        isHeld = true;
        speed = 0f;
        lastTouchPoint = touchPoint;
    }

    public virtual void Dragged(Vector2 touchPoint)
    {
        // Worked case: the finger moves from x=100 to x=110 with factor 0.2, adding 2 to speed;
        // the next Update while held damps it to 1.4 and moves the coordinate by 1.4.
        speed += (AlongAxis(touchPoint) - AlongAxis(lastTouchPoint)) * normalizeFactor;
        lastTouchPoint = touchPoint;
    }

    public virtual void Released()
    {
        isHeld = false;
    }

    void Update()
    {
        // Damping and movement are applied once per frame and are not scaled by frame time.
        speed *= isHeld ? HeldDamping : ReleasedDamping;
        currentCoord += speed;

        // Reaching either bound zeroes speed, so the roller does not keep pressing past the end.
        if (currentCoord > end) {
            currentCoord = end;
            speed = 0f;
        }
        else if (currentCoord < start) {
            currentCoord = start;
            speed = 0f;
        }
        ApplyMove();
    }

    protected virtual void ApplyMove()
    {
    }

    /// <summary>
    /// Snaps to the bound with no glide and applies the move at once rather than waiting for
    /// Update.
    /// </summary>
    public void MoveToEnd()
    {
        currentCoord = end;
        speed = 0f;
        ApplyMove();
    }

    public void MoveToStart()
    {
        currentCoord = start;
        speed = 0f;
        ApplyMove();
    }
}
