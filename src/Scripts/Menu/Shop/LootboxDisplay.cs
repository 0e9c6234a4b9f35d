/*
 * Lets other code tint the serialized mask sprite through SetMaskColor.
 */
using UnityEngine;

public class LootboxDisplay : MonoBehaviour
{
    [SerializeField] private SpriteRenderer mask;

    public void SetMaskColor(Color color)
    {
        mask.color = color;
    }
}
