using UnityEngine;

public class RollerButton : MIVEFEN.Button
{
    // How far, as a share of the screen's height, the finger may move before the touch counts as a drag.
    private const float DragThreshold = 0.05f;

    public Roller roller;

    private Vector2 pressedPoint;
    private bool pressed;
    private bool dragged;

    public override void OnTouchDown()
    {
        pressedPoint = Input.mousePosition;
        pressed = true;
        dragged = false;
        if (roller)
            roller.Pressed(pressedPoint);
    }

    public override void OnTouchDrag()
    {
        Vector2 point = Input.mousePosition;
        if (Vector2.SqrMagnitude(point - pressedPoint) > Mathf.Pow(DragThreshold * Screen.height, 2))
            dragged = true;
        if (roller)
            roller.Dragged(point);
    }

    public override void OnTouchUp()
    {
        if (pressed && !dragged)
            control.Invoke(methodToCall, 0);
        if (roller)
            roller.Released();
        pressed = false;
    }
}
