/*
 * Menu window for customizing the current player car's paint, decal and decal color, each chosen
 * by stepping through a list with wrap-around. Each step updates the car, the menu showcase and
 * CarManager, then Refresh redraws the counters, ownership mark, price buttons and cash bonus.
 * Decals not yet owned are only previewed, and the buy actions check price and funds before a
 * confirmation popup performs the purchase. LoadCurrentPlayerCar must run before any action, since
 * it sets the car and all three indices.
 */
using System;
using UnityEngine;

public class CustomizeDecalsWindow : Window
{
	public ColorPicker colorPicker;
	public StringLabel paintDisplay;
	public StringLabel decalDisplay;
	public StringLabel decalColorDisplay;
	public DecalBonusDisplay decalBonusDisplay;
	public PriceButtonGroup priceButtonGroup;
	public GameObject decalOwnedMark;

	private PlayerCar car;
	private int paintIndex;
	private int decalIndex;
	private int decalColorIndex;

	CarShowcase Showcase
	{
		get { return MenuControl.instance.mainShowcase; }
	}

	/// <summary>
	/// Always read through decalIndex, so it follows the current selection.
	/// </summary>
	CarDecalData Decal
	{
		get { return car.Data.decals[decalIndex]; }
	}

	public void Init()
	{
		colorPicker.Init();
		priceButtonGroup.Init();
	}

	public void LoadCurrentPlayerCar()
	{
		car = CarManager.Instance.CurrentPlayerCar;
		// Without a current car the window hides itself and leaves the indices untouched.
		if (car == null) {
			SetActive(false);
			return;
		}
		SetActive(true);

		int[] colorIds = car.Data.colorIds;
		// IndexOf gives -1 for a color id not in the list; Max turns that into the first color.
		paintIndex = Mathf.Max(0, Array.IndexOf(colorIds, car.currentColorId));
		colorPicker.LoadColors(Array.ConvertAll(colorIds, id => CarManager.Instance.GetColor(id).bodyColor), paintIndex);
		decalIndex = Mathf.Max(0, Array.FindIndex(car.Data.decals, d => d.decalId == car.GetCurrentDecalId()));
		// Clamped rather than searched, because the stored decal color id is itself an index into
		// GameData's decal colors, as ChangeDecalColor shows.
		decalColorIndex = Mathf.Clamp(car.currentDecalColorId, 0, GameData.instance.decalColors.Length - 1);
		Refresh();
	}

	private void Refresh()
	{
		// Counters are shown 1-based, e.g. index 2 of 5 decals reads 3 of 5.
		paintDisplay.Refresh("customize_paint", (paintIndex + 1).ToString(), car.Data.colorIds.Length.ToString());
		decalDisplay.Refresh("customize_decal", (decalIndex + 1).ToString(), car.Data.decals.Length.ToString());
		decalColorDisplay.Refresh("customize_decal_color", (decalColorIndex + 1).ToString(), GameData.instance.decalColors.Length.ToString());

		CarDecalData decal = Decal;
		bool owned = car.IsDecalOwned(decal.decalId);
		decalOwnedMark.SetActive(owned);
		// An owned decal shows the mark, an unowned one shows the price buttons instead.
		priceButtonGroup.SetActive(!owned);
		if (!owned)
			priceButtonGroup.SetPrice(decal.price);
		decalBonusDisplay.SetActive(decal.cashBonus > 0);
		decalBonusDisplay.SetBonus(decal.cashBonus);
		// The showcase shows the selected decal even when it is not owned, while the car keeps its
		// current decal.
		Showcase.SetCurrentCarDecal(decal.decalId);
	}

	private void ChangePaint(int step)
	{
		int[] colorIds = car.Data.colorIds;
		// Adding the length before % keeps a backward step from 0 non-negative: with 4 colors, (0
		// - 1 + 4) % 4 = 3.
		paintIndex = (paintIndex + step + colorIds.Length) % colorIds.Length;
		colorPicker.scrollList.ForceCurrentElement(paintIndex, true);
		car.SetColorId(colorIds[paintIndex]);
		Showcase.SetCurrentCarColor(colorIds[paintIndex]);
		CarManager.Instance.PlayerCarCustomized();
		Refresh();
	}

	private void ChangeDecal(int step)
	{
		decalIndex = (decalIndex + step + car.Data.decals.Length) % car.Data.decals.Length;
		// Only owned decals are applied to the car; an unowned one stays a preview until bought.
		if (car.IsDecalOwned(Decal.decalId)) {
			car.SetCurrentDecal(Decal.decalId);
			CarManager.Instance.PlayerCarCustomized();
		}
		Refresh();
	}

	private void ChangeDecalColor(int step)
	{
		int count = GameData.instance.decalColors.Length;
		decalColorIndex = (decalColorIndex + step + count) % count;
		// The index itself is stored as the decal color id.
		car.SetDecalColorId(decalColorIndex);
		Showcase.SetCurrentCarDecalColor(CarManager.Instance.GetDecalColor(decalColorIndex));
		CarManager.Instance.PlayerCarCustomized();
		Refresh();
	}

	private void NextPaintAction()
	{
		ChangePaint(1);
	}

	private void PrevPaintAction()
	{
		ChangePaint(-1);
	}

	private void NextDecalAction()
	{
		ChangeDecal(1);
	}

	private void PrevDecalAction()
	{
		ChangeDecal(-1);
	}

	private void NextDecalColorAction()
	{
		ChangeDecalColor(1);
	}

	private void PrevDecalColorAction()
	{
		ChangeDecalColor(-1);
	}

	private void BuyWithCashAction()
	{
		TryBuyingDecal(CurrencyType.Cash);
	}

	private void BuyWithPremiumAction()
	{
		TryBuyingDecal(CurrencyType.Premium);
	}

	private void BuyWithVersusAction()
	{
		TryBuyingDecal(CurrencyType.Versus);
	}

	private void TryBuyingDecal(CurrencyType currency)
	{
		CarDecalData decal = Decal;
		// Does nothing for an owned decal or for a price with no amount in this currency.
		if (car.IsDecalOwned(decal.decalId) || !decal.price.HasCurrency(currency))
			return;

		int amount = decal.price.GetCurrency(currency);
		// Checked here to show the shortage popup before asking for confirmation; BuyDecal checks
		// again when it spends.
		if (!PlayerData.CanSpendCurrency(currency, amount)) {
			PopupManager.CreateInsufficientFundsPopup(currency);
			return;
		}
		// The popup price carries only the chosen currency, e.g. 500 premium gives Price(0, 500,
		// 0).
		Price price = new Price(currency == CurrencyType.Cash ? amount : 0, currency == CurrencyType.Premium ? amount : 0, currency == CurrencyType.Versus ? amount : 0);
		// Captured so the purchase goes to the car shown when buying started, even if the window
		// switches cars before the popup is confirmed.
		PlayerCar buyer = car;
		PopupManager.CreateBuyDecalPopup(price, () => BuyDecal(buyer, decal, currency, amount));
	}

	private void BuyDecal(PlayerCar buyer, CarDecalData decal, CurrencyType currency, int amount)
	{
		if (!PlayerData.TrySpendingCurrency(currency, amount)) {
			PopupManager.CreateInsufficientFundsPopup(currency);
			return;
		}
		buyer.UnlockDecal(decal.decalId);
		buyer.SetCurrentDecal(decal.decalId);
		CarManager.Instance.PlayerCarCustomized();
		// Redraws only when the window still shows the car that was bought for.
		if (buyer == car)
			Refresh();
	}
}
