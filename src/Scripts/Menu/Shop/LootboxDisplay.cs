using UnityEngine;

// A lootbox's model, its mask tinted with the lootbox's own colour (LootboxData.colorHex).
public class LootboxDisplay : MonoBehaviour
{
    [SerializeField] private SpriteRenderer mask;

    public void SetMaskColor(Color color)
    {
        mask.color = color;
    }
}
