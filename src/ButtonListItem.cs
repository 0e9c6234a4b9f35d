/*
 * Base list entry storing its kind and item id; only Daily exists.
 */
using UnityEngine;

public class ButtonListItem : MonoBehaviour
{
    public enum Type
    {
        Daily
    }

    public Type type;
    public string itemId;
}
