/*
 * Car dealer menu pane that shows the buyable cars of one tier at a time and lets the player buy
 * the car on screen. WillShow picks the tier from a pending car or tier request, falling back to
 * the player's current car tier, and then clears both requests. ShowTier filters the GameData cars
 * by tier and buyable and starts on the first unowned one. ShowCar then fills the showcase, the
 * stats and either the price buttons or the owned mark. A purchase goes from TryBuying to a
 * confirm popup to Buy, which spends the currency, records the spend, buys the car and opens the
 * delivery window.
 */
using System;
using UnityEngine;
using Menu.PlayerInfo;

public class DealerPane : Pane
{
	public CarInfoDisplay carInfoDisplay;
	public StatDisplayGroup statDisplay;
	public PriceButtonGroup priceButtonGroup;
	public StringLabel tierDisplay;
	public GameObject ownedMark;

	private int tier = 1;
	/// <summary>
	/// The buyable cars of the current tier; while this is empty, ShownCar is null.
	/// </summary>
	private CarData[] tierCars = new CarData[0];
	private int shownIndex;
	/// <summary>
	/// Pending requests read by the next WillShow; each setter clears the other request, and
	/// WillShow clears both after use.
	/// </summary>
	private string requestedCarId;
	private int? requestedTier;

	CarShowcase Showcase
	{
		get { return MenuControl.instance.mainShowcase; }
	}

	CarData ShownCar
	{
		get { return tierCars.Length > 0 ? tierCars[shownIndex] : null; }
	}

	int MaxTier
	{
		// Highest tier among all GameData cars, at least 1 even with no cars, recomputed on every
		// read.
		get
		{
			int max = 1;
			foreach (CarData car in GameData.instance.cars)
				max = Mathf.Max(max, car.tier);
			return max;
		}
	}

	public void SetForSpecificCar(string carId)
	{
		requestedCarId = carId;
		requestedTier = null;
	}

	public void SetForSpecificTier(int tier)
	{
		requestedTier = tier;
		requestedCarId = null;
	}

	public override void Init()
	{
		base.Init();
		priceButtonGroup.Init();
	}

	protected override void WillShow()
	{
		base.WillShow();

		Showcase.SetForDealer();
		Showcase.SetActive(name, true);

		CarData requestedCar = requestedCarId != null ? CarManager.Instance.GetCar(requestedCarId) : null;
		if (requestedCar != null) {
			ShowTier(requestedCar.tier);
			// If the requested car is not among the buyable cars of its tier, IndexOf gives -1 and
			// the Max turns it into index 0.
			ShowCar(Mathf.Max(0, Array.IndexOf(tierCars, requestedCar)));
		} else {
			// Without a usable car request, a null tier request falls back to the current player
			// car tier.
			ShowTier(requestedTier ?? CarManager.Instance.CurrentPlayerCarTier);
		}
		requestedCarId = null;
		requestedTier = null;
		MenuAudio.instance.SwitchToGarage();
	}

	protected override void WillHide()
	{
		base.WillHide();
		MenuAudio.instance.SwitchFromGarage();
	}

	protected override void HideFinished()
	{
		base.HideFinished();
		Showcase.SetActive(name, false);
	}

	public override void Refresh()
	{
		ShowCar(shownIndex);
	}

	private void ShowTier(int newTier)
	{
		// Clamping keeps requests in range: 7 with MaxTier 5 shows tier 5, and 0 shows tier 1.
		tier = Mathf.Clamp(newTier, 1, MaxTier);
		tierCars = Array.FindAll(GameData.instance.cars, c => c.tier == tier && c.buyable);
		tierDisplay.Refresh("dealer_tier", tier.ToString());
		// Starts on the first car not yet owned; if all are owned or the tier has none, FindIndex
		// gives -1 and index 0 is used.
		ShowCar(Mathf.Max(0, Array.FindIndex(tierCars, c => !CarManager.Instance.IsCarOwned(c.id))));
	}

	private void ShowCar(int index)
	{
		shownIndex = index;
		CarData car = ShownCar;
		statDisplay.SetActive(car != null);
		// A tier with no buyable cars clears the model and hides the stats, the owned mark and the
		// price buttons.
		if (car == null) {
			Showcase.ClearModel();
			ownedMark.SetActive(false);
			priceButtonGroup.SetActive(false);
			return;
		}

		// Shows the car in its first color id and with its default decal.
		Showcase.ShowCar(car.id, car.colorIds[0], car.GetDefaultCarDecal().decalId);
		carInfoDisplay.SetCar(car);
		statDisplay.SetBoundsForTier(car.tier);
		statDisplay.Set(car.stats);
		statDisplay.SetRating(car.ratingBase);

		bool owned = CarManager.Instance.IsCarOwned(car.id);
		ownedMark.SetActive(owned);
		priceButtonGroup.SetActive(!owned);
		if (!owned)
			priceButtonGroup.SetPrice(car.price);
	}

	private void NextCarAction()
	{
		// Wraps forward: with 4 cars, next from index 3 gives index 0.
		if (tierCars.Length > 0)
			ShowCar((shownIndex + 1) % tierCars.Length);
	}

	private void PrevCarAction()
	{
		// Wraps back: with 4 cars, previous from 0 gives (0 + 4 - 1) % 4 = 3.
		if (tierCars.Length > 0)
			ShowCar((shownIndex + tierCars.Length - 1) % tierCars.Length);
	}

	private void NextTierAction()
	{
		// Past MaxTier wraps to tier 1; PrevTierAction wraps from tier 1 to MaxTier.
		ShowTier(tier < MaxTier ? tier + 1 : 1);
	}

	private void PrevTierAction()
	{
		ShowTier(tier > 1 ? tier - 1 : MaxTier);
	}

	private void BuyWithCashAction()
	{
		TryBuying(CurrencyType.Cash);
	}

	private void BuyWithPremiumAction()
	{
		TryBuying(CurrencyType.Premium);
	}

	private void BuyWithVersusAction()
	{
		TryBuying(CurrencyType.Versus);
	}

	private void TryBuying(CurrencyType currency)
	{
		CarData car = ShownCar;
		// Ignores presses when no car is shown, the car is owned or its price has no amount in
		// this currency.
		if (car == null || CarManager.Instance.IsCarOwned(car.id) || !car.price.HasCurrency(currency))
			return;

		int amount = car.price.GetCurrency(currency);
		// This check only chooses which popup appears; the spend happens in Buy after
		// confirmation, for the car captured here.
		if (PlayerData.CanSpendCurrency(currency, amount))
			PopupManager.CreateBuyCarPopup(currency, amount, () => Buy(car, currency));
		else
			PopupManager.CreateInsufficientFundsPopup(currency);
	}

	private void Buy(CarData car, CurrencyType currency)
	{
		int amount = car.price.GetCurrency(currency);
		// Spending can still fail at confirm time; the insufficient-funds popup then shows and
		// nothing is bought.
		if (!PlayerData.TrySpendingCurrency(currency, amount)) {
			PopupManager.CreateInsufficientFundsPopup(currency);
			return;
		}
		// Records the spend under the matching profile counter; any currency other than Cash or
		// Premium counts as Versus.
		if (currency == CurrencyType.Cash)
			ProfileData.AddCarCashSpent(amount);
		else if (currency == CurrencyType.Premium)
			ProfileData.AddCarPremiumSpent(amount);
		else
			ProfileData.AddCarVersusSpent(amount);

		PlayerCar playerCar = CarManager.Instance.BuyCar(car.id);
		InfoBar.instance.ResetCar();
		// Redraws the shown car, now owned, so the owned mark replaces the price buttons.
		Refresh();

		DeliveryWindow deliveryWindow = DeliveryWindow.instance;
		// A car still being delivered gets a confirmation with the remaining seconds and the skip
		// cost, and its skip action is SkipDelivery; otherwise the window shows the delivered car.
		if (playerCar.IsBeingDelivered) {
			deliveryWindow.SetForCar(car);
			deliveryWindow.SetDeliveryConfirmation(playerCar.DeliverySeconds, car.deliverySkipCost, () => SkipDelivery(playerCar));
		} else {
			deliveryWindow.SetForCar(car);
			deliveryWindow.SetDeliveredCar(car.id);
		}
		deliveryWindow.Show();
	}

	private void SkipDelivery(PlayerCar playerCar)
	{
		playerCar.SkipDelivery();
		// Skipping delivery from here also makes the bought car the player's current car.
		CarManager.Instance.CurrentPlayerCarId = playerCar.carId;
		InfoBar.instance.ResetCar();
		Refresh();
	}
}
