using UnityEngine;

// A drag-scroll along x: a finger drag gives it speed, with which its transform glides between start and end and
// slows down once the finger lets go.
public class HorizontalRoller : Roller
{
    private const float HeldDamping = 0.7f;
    private const float ReleasedDamping = 0.9f;

    public float start;
    public float end;
    public float speedFactor = 1f;
    // Speed gained for each screen pixel the finger moves.
    public float normalizeFactor = 0.2f;
    // Half the height of the menu camera's view, in world units.
    public float camScale = 384f;
    public bool reverse;

    protected Transform tf;
    protected float currentCoord;
    protected float speed;
    protected bool isHeld;
    protected Vector2 lastTouchPoint;

    public void Init()
    {
        tf = transform;
        InternalInit();
    }

    protected virtual void InternalInit()
    {
        currentCoord = tf.localPosition.x;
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
        if (reverse)
            speed -= (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
        else
            speed += (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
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
            tf.SetLocalPositionX(currentCoord);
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
}
