using UnityEngine;

// An item of a scroll list that is a button: its kind and the id it stands for, which the list hands on when it
// becomes the current item.
public class ButtonListItem : MonoBehaviour
{
    // The kinds of list items.
    public enum Type
    {
        Daily
    }

    public Type type;
    public string itemId;
}
