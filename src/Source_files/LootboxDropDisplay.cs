using UnityEngine;

// One thing a lootbox or a reward gives, as a card: here a sub-part, with its icon on the colour of its rarity,
// its type and its bonus.
public class LootboxDropDisplay : MonoBehaviour
{
    public SpriteRenderer pic;
    public SpriteRenderer bg;
    public StringLabel nameDisplay;
    public TextMesh bonusDisplay;

    public void Set(SubPart subPart)
    {
        pic.sprite = MenuSprites.Instance.GetSubPartIcon(subPart.type);
        bg.color = MenuSprites.Instance.GetRarityColor(subPart.rarity);
        nameDisplay.RefreshWithId(LocalizationHelper.GetSubPartTypeId(subPart.type));
        bonusDisplay.text = subPart.bonus >= 0 ? "+" + subPart.bonus : subPart.bonus.ToString();
    }
}
