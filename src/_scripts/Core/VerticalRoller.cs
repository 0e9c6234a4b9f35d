using UnityEngine;

// A drag-scroll along y: a finger drag gives it speed, with which its transform glides between start and end and
// slows down once the finger lets go.
public class VerticalRoller : Roller
{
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
        currentCoord = tf.localPosition.y;
        speed = 0f;
        isHeld = false;
    }

    public override void Pressed(Vector2 touchPoint)
    {
        isHeld = true;
        speed = 0f;
        lastTouchPoint = touchPoint;
    }

    public override void Dragged(Vector2 touchPoint)
    {
        speed += (touchPoint.y - lastTouchPoint.y) * normalizeFactor;
        lastTouchPoint = touchPoint;
    }

    public override void Released()
    {
        isHeld = false;
    }

    void Update()
    {
        speed *= isHeld ? HeldDamping : ReleasedDamping;
        currentCoord += speed;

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
        if (tf)
            tf.SetLocalPositionY(currentCoord);
    }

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

    // How far along it is from start (0) to end (1).
    public float GetCurrentProgress()
    {
        return Mathf.Approximately(start, end) ? 0f : Mathf.Clamp01((currentCoord - start) / (end - start));
    }
}
