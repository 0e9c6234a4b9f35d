/*
 * Fills one shop offer from its ShopData.Item: the title, the paid amount with its currency icon,
 * an optional free bonus and the store price on the button. Setup picks amounts and sprites by
 * item.type, and any type other than Cash or Premium is treated as Versus. Clicks go back through
 * the ShopPage that Setup stores, so ButtonAction needs Setup to have run first.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	private ShopPage control;

	public StringLabel labelDisplay;
	public TextMesh rewardDisplay;
	public SpriteRenderer rewardIcon;
	public TextMesh buttonLabel;

    public string itemId;

	public SpritableTextMeshPro rewardDisplayNew;

    public GameObject freeGroup;
    public SpriteRenderer freeIcon;
    public TMPStringLabel freeDisplay;

	public MenuButton button;

	public enum Variant {
		Other,
		Gold,
		Cash,
		Versus
	}

	public void Setup(ShopPage control, ShopData.Item item, Roller roller) {
		this.control = control;
		labelDisplay.RefreshWithId(item.titleId);

        itemId = item.id;

        // The bracketed tag is passed as the first parameter of the free-bonus text.
        string paid_currency_sprite = null;
        int paid_amount = 0;
        int free_amount = 0;

        if(item.type == CurrencyType.Cash) {
			paid_currency_sprite = "[cash]";
			paid_amount = item.amount.Cash;
            free_amount = item.freeAmount.Cash;

            rewardIcon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashColor);
        }
        else if(item.type == CurrencyType.Premium) {
			paid_currency_sprite = "[gowh]";
			paid_amount = item.amount.PremiumCurrency;
            free_amount = item.freeAmount.PremiumCurrency;

            rewardIcon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumColor);
        }
		else {
			paid_currency_sprite = "[vswh]";
			paid_amount = item.amount.VersusCurrency;
            free_amount = item.freeAmount.VersusCurrency;

            rewardIcon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.VersusColor);

        }

		rewardDisplay.text = 
			paid_amount.ToString("n0", FormatHelper.numberFormatter);

		// The icon moves by the length of the formatted text: 9 characters give t = 0 and x = -95,
		// 2 characters give t = 1 and x = -33. Mathf.Lerp clamps t, so longer or shorter texts
		// stay at these ends. A 5-character text gives t = 4/7 and x ≈ -59.6.
		float xPos = Mathf.Lerp(-95, -33, ((9.0f - rewardDisplay.text.Length) / 7.0f));
		rewardIcon.transform.SetLocalPositionX(xPos);

        RefreshIAPPrices();

        // A zero free amount hides the bonus group.
        if (free_amount == 0) {
			freeGroup.SetActive(false);
        }
        else {
			freeGroup.SetActive(true);
			freeDisplay.SetParams(
				paid_currency_sprite,
				free_amount.ToString("n0", FormatHelper.numberFormatter));
        }

        button.roller = roller;

	}

    /// <summary>
    /// Called by Setup and by ShopPage.RefreshIAPPrices; the price lookup uses itemId, so itemId
    /// must already be set.
    /// </summary>
    public void RefreshIAPPrices() {
        buttonLabel.text = MonoSingleton<StoreManager>.Instance.GetPriceStringFor(itemId);
    }
	
	public void ButtonAction() {
		control.ItemClicked(this);
	}
}
