using UnityEngine;

public class VerticalRoller : Roller
{
    protected override float AlongAxis(Vector2 point)
    {
        return point.y;
    }

    protected override void ApplyMove()
    {
        if (tf)
            tf.SetLocalPositionY(currentCoord);
    }

    // How far along it is from start (0) to end (1).
    public float GetCurrentProgress()
    {
        return Mathf.Approximately(start, end) ? 0f : Mathf.Clamp01((currentCoord - start) / (end - start));
    }
}
