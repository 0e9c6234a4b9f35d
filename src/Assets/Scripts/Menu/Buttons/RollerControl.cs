using UnityEngine;

// The touch area of a roller: a finger pressed, dragged and released on it drives the roller.
public class RollerControl : Touchable
{
    public Roller roller;

    public override void OnTouchDown()
    {
        roller.Pressed(Input.mousePosition);
    }

    public override void OnTouchDrag()
    {
        roller.Dragged(Input.mousePosition);
    }

    public override void OnTouchUp()
    {
        roller.Released();
    }
}
