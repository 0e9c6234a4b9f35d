using UnityEngine;

// An item of a scroll list that is a button: its kind and the id it stands for, which the list hands on when it
// becomes the current item.
public class ButtonListItem : MonoBehaviour
{
    // The kinds of list items (the lists in the build name none yet).
    public enum Type
    {
    }

    public Type type;
    public string itemId;
}
