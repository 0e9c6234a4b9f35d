/*
 * One purchasable lootbox tile on the shop page. The page calls Init to link the tile to itself
 * and to a roller, then Set to store the lootbox id, cost and offer type and to build the name,
 * picture and badge labels. Set ends with Refresh, which redraws the price. Currency costs show an
 * icon tag and an amount. Time-based boxes show a countdown that ticks each second and rereads the
 * remaining time from the lootbox manager once it should have elapsed. Pressing the tile forwards
 * it to the page.
 */
using UnityEngine;
using MIVEFEN.Localization;

public class LootboxShopItem : MonoBehaviour
{
	const float PicScale = 0.75f;

	private LootboxShopPage control;

	[ReadOnly] public string lootboxId;
    private LootboxPurchaseCurrency costCurrency;
    private int costQuantity;
	public LootboxData.ShopOfferType offerType;

	private int secondsUntilClaimable;

	[SerializeField] protected TMProLocalizedLabel nameDisplay;
	[SerializeField] private TMProFontLabel priceDisplay;
	[SerializeField] private RollerControl rollerControl;
	[SerializeField] private SpriteRenderer buttonColorElement;
	[SerializeField] private Sprite[] buttonColorSprites;

	[SerializeField] private GameObject guaranteedRaresGroup;
	[SerializeField] private TMProLocalizedLabel guaranteedRaresLabel;
	[SerializeField] private GameObject bonusChanceGroup;
	[SerializeField] private TMProLocalizedLabel bonusChanceLabel;

	private GameObject pic;

	public void Init(LootboxShopPage control, Roller roller)
	{
		this.control = control;
		rollerControl.roller = roller;
	}

	public void Set(LootboxData lootboxData, int playerTier)
	{
		// The cost comes from the lootbox data for the given player tier; the special-offer path
		// on the shop page calls the other overload with its own currency and amount instead.
		Set(lootboxData, lootboxData.reqCurrencyType, lootboxData.GetCost(playerTier));
	}

	public void Set(LootboxData lootboxData, LootboxPurchaseCurrency currencyType, int currencyAmount)
	{
		lootboxId = lootboxData.id;
		costCurrency = currencyType;
		costQuantity = currencyAmount;
		offerType = lootboxData.offerType;

		nameDisplay.Refresh("lootboxes_name_" + lootboxId);

		// Destroying the previous picture first keeps a single picture per tile when Set is called
		// again on the same tile.
		if (pic)
		{
			Destroy(pic);
		}
		pic = CreationHelper.SpawnLocal(MenuSprites.Instance.GetLootboxObject(lootboxData.spriteId), transform);
		pic.GetComponent<LootboxDisplay>().SetMaskColor(FormatHelper.HexToColor(lootboxData.colorHex));
		pic.transform.localScale = Vector3.one * PicScale;

		// The object name becomes the type name, a bar and the lootbox id, for example
		// LootboxShopItem|abc, or SpecialOfferLootboxShopItem|abc for the subclass.
		name = GetType() + "|" + lootboxId;

		// Each badge is shown only when its value is above zero, but its label parameter is
		// updated either way.
		guaranteedRaresGroup.SetActive(lootboxData.guaranteedRareCount > 0);
		guaranteedRaresLabel.localizationParams[0] = lootboxData.guaranteedRareCount.ToString();
		guaranteedRaresLabel.Refresh();

		bonusChanceGroup.SetActive(lootboxData.dropBonus > 0);
		bonusChanceLabel.localizationParams[0] = lootboxData.dropBonus.ToString();
		bonusChanceLabel.Refresh();

		Refresh();
	}

	/// <summary>
	/// Virtual so the special-offer subclass can add its own timer refresh after the price refresh.
	/// </summary>
	public virtual void Refresh()
	{
		RefreshPrice();
	}

	private void RefreshPrice()
	{
		// Pending price refreshes and ticks are cancelled first, so calling Refresh repeatedly
		// never leaves several countdowns running on one tile.
		this.CancelInvoke(RefreshPrice);
		this.CancelInvoke(TickDownTime);
		switch (costCurrency)
		{
			case LootboxPurchaseCurrency.CurrencySoft:
				SetCurrencyPrice(CurrencyType.Cash, costQuantity, 0);
				// Sprite slots are 0 for soft currency and time boxes, 1 for premium and 2 for
				// versus; icon variant 0 is used for cash and 1 for premium and versus.
				buttonColorElement.sprite = buttonColorSprites[0];
				break;
			case LootboxPurchaseCurrency.CurrencyPremium:
				SetCurrencyPrice(CurrencyType.Premium, costQuantity, 1);
				buttonColorElement.sprite = buttonColorSprites[1];
				break;
            case LootboxPurchaseCurrency.CurrencyVersus:
                SetCurrencyPrice(CurrencyType.Versus, costQuantity, 1);
                buttonColorElement.sprite = buttonColorSprites[2];
                break;
            case LootboxPurchaseCurrency.Time:
				secondsUntilClaimable = LootboxManager.Instance.GetSecondsUntilLootboxClaim(lootboxId);
				SetTimePrice(secondsUntilClaimable);
				buttonColorElement.sprite = buttonColorSprites[0];

				// For example, with 30 seconds left the label shows 30 and ticks down once per
				// second. After 31 seconds this method runs again and reads the real remaining
				// time, which shows the claim text once it is zero.
				if (secondsUntilClaimable > 0)
				{
					this.Invoke(RefreshPrice, secondsUntilClaimable + 1);
					this.InvokeRepeating(TickDownTime, 1f, 1f);
				}
				break;
		}
	}

	private void SetCurrencyPrice(CurrencyType currency, int value, int iconVariant)
	{
		priceDisplay.SetLabelText(MenuSprites.Instance.GetCurrencyTextTag(currency, iconVariant) + " " + costQuantity);
		SetButtonEnabled(true);
	}

	private void SetTimePrice(int secondsUntilClaim)
	{
		// Zero or less means the box can be claimed now, so the label shows the claim text and the
		// button is drawn in color; otherwise the label shows the formatted time and the button is
		// grayed.
		if (secondsUntilClaim <= 0)
		{
			priceDisplay.SetLabelText(LocalizationManager.GetText("achievements_claim"));
			SetButtonEnabled(true);
		}
		else
		{
			priceDisplay.SetLabelText(FormatHelper.FormatSeconds(secondsUntilClaim));
			SetButtonEnabled(false);
		}
	}

	private void TickDownTime()
	{
		secondsUntilClaimable--;
		SetTimePrice(secondsUntilClaimable);
	}

	private void SetButtonEnabled(bool buttonEnabled)
	{
		// The disabled look sets the material's _GrayscaleFactor to 1, and the enabled look sets
		// it to 0.
		buttonColorElement.material.SetFloat("_GrayscaleFactor", buttonEnabled ? 0 : 1f);
	}

	/// <summary>
	/// Requires Init to have run, since the page reference is set only there.
	/// </summary>
	private void PressedAction()
	{
		control.ItemPressed(this);
	}

	private string GetTag()
	{
		return "[LootboxShopItem] ";
	}
}
