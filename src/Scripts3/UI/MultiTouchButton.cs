using UnityEngine;

// A race-screen button: the moment a finger comes down on it, its control runs the method named by methodToCall.
public class MultiTouchButton : MultiTouchable
{
    public MonoBehaviour control;
    public string methodToCall;

    public override void OnTouchDown(Vector2 position)
    {
        control.Invoke(methodToCall, 0);
    }
}
