/*
 * Forwards a touch-down to a parameterless method, found by name on another script through Invoke.
 */
using UnityEngine;

public class MultiTouchButton : MultiTouchable
{
    public MonoBehaviour control;
    public string methodToCall;

    public override void OnTouchDown(Vector2 position)
    {
        control.Invoke(methodToCall, 0);
    }
}
