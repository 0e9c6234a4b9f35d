using UnityEngine;

// Something on screen that reacts to a finger: pressed, dragged and released.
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
