/*
 * Base for touch receivers whose down and up handlers do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class MultiTouchable : MonoBehaviour
{
    public virtual void OnTouchDown(Vector2 position)
    {
    }

    public virtual void OnTouchUp(Vector2 position)
    {
    }
}
