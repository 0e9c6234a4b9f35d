/*
 * Forwards touch down, drag and up events to a Roller, passing the pointer position in screen
 * pixels with its z dropped.
 */
using UnityEngine;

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
