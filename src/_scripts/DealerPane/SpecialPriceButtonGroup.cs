/*
 * Fills in the old price, the new price, the discount and the localized bonus text for a
 * promotional price button.
 */
using UnityEngine;

public class SpecialPriceButtonGroup : MonoBehaviour 
{
	public TextMesh inactivePriceDisplay;
	public TextMesh activePriceDisplay;
	public TextMesh discountDisplay;
    public SpritableTextMeshPro bonusDisplay;

    public void Set(int inactivePrice, int activePrice, int bonus, int discount)
	{
		inactivePriceDisplay.text 	= inactivePrice.ToString("n0", FormatHelper.numberFormatter);
		activePriceDisplay.text 	= activePrice.ToString("n0", FormatHelper.numberFormatter);
		// The [cabl] token in the localized template is replaced with [cash], then the grouped
		// bonus goes into the template's format placeholder.
		bonusDisplay.SetText(
            string.Format(StringManager.Get("dealer_promo_bonus").Replace("[cabl]", "[cash]"), 
            bonus.ToString("n0", FormatHelper.numberFormatter)));
		discountDisplay.text 		= discount.ToString();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
