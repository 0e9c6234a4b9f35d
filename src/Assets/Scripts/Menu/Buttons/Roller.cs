using UnityEngine;

// Something that scrolls with a finger drag; buttons on it hand their touches on so a drag over a button still scrolls.
public class Roller : MonoBehaviour
{
    public virtual void Pressed(Vector2 position)
    {
    }

    public virtual void Dragged(Vector2 position)
    {
    }

    public virtual void Released()
    {
    }
}
