/*
 * A Roller that turns horizontal drags into speed and writes the roller's current coordinate to
 * its transform's local X.
 */
using UnityEngine;

public class HorizontalRoller : Roller
{
    public float speedFactor = 1f;
    // Half the height of the menu camera's view, in world units.
    public float camScale = 384f;
    public bool reverse;

    public override void Dragged(Vector2 touchPoint)
    {
        // Each drag adds the x change since the last point times normalizeFactor, or subtracts it
        // when reverse is set; for example, a 10 px move with factor 0.5 changes speed by 5.
        if (reverse)
            speed -= (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
        else
            speed += (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
        lastTouchPoint = touchPoint;
    }

    protected override void ApplyMove()
    {
        if (tf)
            tf.SetLocalPositionX(currentCoord);
    }
}
