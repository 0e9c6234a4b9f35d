/*
 * Base component with empty touch-down, drag and up hooks for subclasses to override.
 */
using UnityEngine;

public class Touchable : MonoBehaviour
{
    public virtual void OnTouchDown()
    {
    }

    public virtual void OnTouchDrag()
    {
    }

    public virtual void OnTouchUp()
    {
    }
}
