/*
 * One sub-part tile in the picker. Setup links it to the picker. Set fills the icon, the rarity
 * background, the optional price, tier and bonus fields and the rarity-colored labels, then shows
 * the tile with focus cleared. The picker toggles the focus mark and receives presses.
 */
using UnityEngine;
using UnityEngine.UI;

using MIVEFEN.Localization;

public class SubPartDisplay : MonoBehaviour
{
	[SerializeField] [ReadOnly] private SubPartPicker control;

	public SubPart subPart;

	[SerializeField] private Image pic;
	[SerializeField] private Image bg;
	[SerializeField] private Image tierIcon;
	[SerializeField] private Text priceDisplay;
	[SerializeField] private Text bonusDisplay;
	[SerializeField] private LocalizedLabel rarityDisplay;
	[SerializeField] private LocalizedLabel typeDisplay;
	[SerializeField] private GameObject focusMark;

	public void Setup(SubPartPicker control)
	{
		this.control = control;
	}

	public void Set(SubPart subPart)
	{
		this.subPart = subPart;

		pic.sprite = MenuSprites.Instance.GetSubPartIcon(subPart.type);
		bg.sprite = MenuSprites.Instance.GetSubPartBackground(subPart.rarity);
		var rarityColor = MenuSprites.Instance.GetDropRarityColor(subPart.rarity);

		// The price, tier icon and bonus fields are optional and are skipped when unassigned.
		if (priceDisplay)
		{
			priceDisplay.text = subPart.sellPriceSoft.ToString(FormatHelper.numberFormatter);
		}

		if (tierIcon)
		{
			tierIcon.sprite = MenuSprites.Instance.GetTierIcon(subPart.tier);
		}

		if (bonusDisplay)
		{
			// Non-negative bonuses get a plus sign: 5 shows +5 and 0 shows +0, while -3 shows -3.
			bonusDisplay.text = subPart.bonus >= 0 ? "+" + subPart.bonus : subPart.bonus.ToString();
		}

		rarityDisplay.Refresh(LocalizationHelper.GetSubPartRarityId(subPart.rarity));
		rarityDisplay.Display.color = rarityColor;

		typeDisplay.Refresh(LocalizationHelper.GetSubPartTypeId(subPart.type));
		typeDisplay.Display.color = rarityColor;

		// Clearing focus here matters because the picker reuses displays for different sub-parts.
		focusMark.SetActive(false);

		SetActive(true);
	}
	public void SetFocus(bool focused)
	{
		focusMark.SetActive(focused);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
		
	public void PressedAction()
	{
		control.ItemPressed(this);
	}
}
