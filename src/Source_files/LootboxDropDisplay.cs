/*
 * Fills a drop card's icon, background tint, name label and bonus text from a lootbox drop. The
 * drop's type picks the currency, sub-part or blueprint layout, and the sub-part and blueprint
 * cases first look up their data in CarManager by the drop id.
 */
using UnityEngine;

public class LootboxDropDisplay : MonoBehaviour
{
    public SpriteRenderer pic;
    public SpriteRenderer bg;
    public StringLabel nameDisplay;
    public TextMesh bonusDisplay;

    public bool isImproved;

    public void Set(LootboxDrop drop)
    {
        // isImproved is set for every drop. A type with no case below leaves the visuals
        // unchanged.
        isImproved = drop.source == LootboxDrop.Source.Improved;
        switch (drop.type) {
            case LootboxDropType.CurrencyCash:
                SetCurrency(CurrencyType.Cash, drop.quantity);
                break;
            case LootboxDropType.CurrencyPremium:
                SetCurrency(CurrencyType.Premium, drop.quantity);
                break;
            case LootboxDropType.SubPart:
                Set(CarManager.Instance.GetSubPart(drop.id));
                break;
            case LootboxDropType.Blueprint:
                // The blueprint is matched by its invId, not by a car id.
                Set(CarManager.Instance.GetBlueprintData(b => b.invId == drop.id));
                break;
        }
    }

    public void Set(SubPart subPart)
    {
        pic.sprite = MenuSprites.Instance.GetSubPartIcon(subPart.type);
        bg.color = MenuSprites.Instance.GetRarityColor(subPart.rarity);
        nameDisplay.RefreshWithId(LocalizationHelper.GetSubPartTypeId(subPart.type));
        // Non-negative bonuses get a plus sign, e.g. 5 gives +5, 0 gives +0 and -3 gives -3.
        bonusDisplay.text = subPart.bonus >= 0 ? "+" + subPart.bonus : subPart.bonus.ToString();
    }

    public void Set(BlueprintData blueprint)
    {
        CarData car = CarManager.Instance.GetCar(blueprint.carId);
        pic.sprite = MenuSprites.Instance.blueprintIcon;
        bg.color = Color.white;
        nameDisplay.RefreshWithId("blueprint_card_title");
        // An unknown car id leaves the bonus text empty.
        bonusDisplay.text = car != null ? car.displayName : string.Empty;
    }

    private void SetCurrency(CurrencyType type, int quantity)
    {
        pic.sprite = MenuSprites.Instance.GetCurrencySprite(type);
        bg.color = Color.white;
        nameDisplay.RefreshWithId(type == CurrencyType.Cash ? "lootbox_drop_cash" : "lootbox_drop_gold");
        // n0 means no decimals, with group separators taken from FormatHelper.numberFormatter.
        bonusDisplay.text = quantity.ToString("n0", FormatHelper.numberFormatter);
    }
}
