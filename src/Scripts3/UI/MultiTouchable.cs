using UnityEngine;

// Something on the race screen that each finger touches on its own: it hears where a finger came down on it and
// where it was lifted, while other fingers hold other buttons.
public class MultiTouchable : MonoBehaviour
{
    public virtual void OnTouchDown(Vector2 position)
    {
    }

    public virtual void OnTouchUp(Vector2 position)
    {
    }
}
