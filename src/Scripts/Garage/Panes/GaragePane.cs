/*
 * Garage menu pane that lays out the player's owned cars on a vertical wheel and shows details for
 * one of them. Refresh rebuilds the wheel from CarManager's player cars, optionally filtered by
 * allowedTiers, and selects the current car. ShowCar then shows stats, the current-car mark, a
 * choose button or delivery controls. Callers can set allowed tiers and current-car getter and
 * setter overrides before the pane shows; WillHide clears all three, and the delivered-car event
 * is subscribed only from WillShow until WillHide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Menu.PlayerInfo;

public class GaragePane : Pane
{
	public Transform carWheel;
	public Roller carWheelRoller;
	public float carWheelSpacing = 120f;

	public CarInfoDisplay carInfoDisplay;
	public StatDisplayGroup statDisplay;
	public GameObject currentCarMark;
	public MenuButton chooseButton;
	public DeliveryButtonGroup deliveryButtonGroup;

	private readonly List<GarageCarDisplay> carDisplays = new List<GarageCarDisplay>();
	private PlayerCar[] cars = new PlayerCar[0];
	private int shownIndex;

	/// <summary>
	/// Null means no filter; an array limits Refresh to cars whose tier it contains.
	/// </summary>
	private int[] allowedTiers;
	/// <summary>
	/// When set, the override getter and setter replace CarManager as the source and target of the
	/// current car.
	/// </summary>
	private Func<PlayerCar> currentCarOverride;
	private Action<PlayerCar> setCurrentCarOverride;

	CarShowcase Showcase
	{
		get { return MenuControl.instance.mainShowcase; }
	}

	PlayerCar ShownCar
	{
		get { return cars.Length > 0 ? cars[shownIndex] : null; }
	}

	PlayerCar CurrentCar
	{
		get { return currentCarOverride != null ? currentCarOverride() : CarManager.Instance.CurrentPlayerCar; }
	}

	public void SetAllowedTiers(int[] tiers)
	{
		allowedTiers = tiers;
	}

	public void ForceTier(int tier)
	{
		SetAllowedTiers(new[] { tier });
		// Refreshes at once only while active; otherwise the next WillShow refreshes.
		if (gameObject.activeSelf)
			Refresh();
	}

	public void SetCurrentCarOverrides(Func<PlayerCar> getCurrentCar, Action<PlayerCar> setCurrentCar)
	{
		currentCarOverride = getCurrentCar;
		setCurrentCarOverride = setCurrentCar;
	}

	protected override void WillShow()
	{
		base.WillShow();

		Showcase.SetForGarage();
		Showcase.SetActive(name, true);
		Refresh();
		MenuAudio.instance.SwitchToGarage();
		CarManager.PlayerCarDeliveredEvent += CarDelivered;
	}

	protected override void WillHide()
	{
		base.WillHide();

		allowedTiers = null;
		currentCarOverride = null;
		setCurrentCarOverride = null;
		MenuAudio.instance.SwitchFromGarage();
		CarManager.PlayerCarDeliveredEvent -= CarDelivered;
	}

	protected override void HideFinished()
	{
		base.HideFinished();
		Showcase.SetActive(name, false);
	}

	public override void Refresh()
	{
		// Old wheel entries are destroyed and the list cleared before rebuilding, so entries never
		// pile up across refreshes.
		foreach (GarageCarDisplay display in carDisplays)
			Destroy(display.gameObject);
		carDisplays.Clear();

		cars = Array.FindAll(CarManager.Instance.GetPlayerCars(), c => allowedTiers == null || Array.IndexOf(allowedTiers, c.Data.tier) >= 0);
		for (int i = 0; i < cars.Length; i++) {
			GarageCarDisplay display = GarageCarDisplay.Create(cars[i]);
			display.control = this;
			display.SetRoller(carWheelRoller);
			display.transform.SetParent(carWheel, false);
			// Each entry sits carWheelSpacing below the one before: with the default 120, the
			// third car (i = 2) is at y = -240.
			display.transform.localPosition = new Vector3(0f, -i * carWheelSpacing, 0f);
			carDisplays.Add(display);
		}

		// Selects the current car if it passed the filter; otherwise IndexOf gives -1 and the
		// first car is shown.
		ShowCar(Mathf.Max(0, Array.IndexOf(cars, CurrentCar)));
	}

	private void ShowCar(int index)
	{
		shownIndex = index;
		PlayerCar car = ShownCar;
		statDisplay.SetActive(car != null);
		if (car == null) {
			Showcase.ClearModel();
			// With no cars, the info display falls back to the current player car while the stats
			// and buttons are hidden.
			carInfoDisplay.SetCurrentPlayerCar();
			currentCarMark.SetActive(false);
			chooseButton.SetActive(false);
			deliveryButtonGroup.SetActive(false);
			return;
		}

		Showcase.ShowPlayerCar(car);
		carInfoDisplay.SetPlayerCar(car);
		statDisplay.SetBoundsForTier(car.Data.tier);
		statDisplay.Set(car.GetCurrentStats());
		statDisplay.SetRating(car.GetRating());

		bool isCurrent = car == CurrentCar;
		currentCarMark.SetActive(isCurrent);
		// Choose is offered only for a car that is neither current nor in delivery; delivery
		// controls show only while it is in delivery.
		chooseButton.SetActive(!isCurrent && !car.IsBeingDelivered);
		deliveryButtonGroup.SetActive(car.IsBeingDelivered);
		if (car.IsBeingDelivered)
			deliveryButtonGroup.SetDelivery(car.Data.deliverySkipCost, car.DeliverySeconds);
	}

	// A car that arrives while the garage is open: its delivery gives way to the choose button.
	private void CarDelivered(PlayerCar car)
	{
		ShowCar(shownIndex);
	}

	private void NextCarAction()
	{
		if (cars.Length > 0)
			ShowCar((shownIndex + 1) % cars.Length);
	}

	private void PrevCarAction()
	{
		// Wraps back: with 3 cars, previous from 0 gives (0 + 3 - 1) % 3 = 2.
		if (cars.Length > 0)
			ShowCar((shownIndex + cars.Length - 1) % cars.Length);
	}

	private void ChooseAction()
	{
		PlayerCar car = ShownCar;
		if (car == null || car.IsBeingDelivered)
			return;

		// An override setter takes the choice; otherwise the car becomes CarManager's current car.
		if (setCurrentCarOverride != null)
			setCurrentCarOverride(car);
		else
			CarManager.Instance.CurrentPlayerCarId = car.carId;
		InfoBar.instance.ResetCar();
		ShowCar(shownIndex);
	}

	private void SkipDeliveryAction()
	{
		// Only a shown car that is still in delivery opens the skip popup, whose confirm action is
		// SkipDelivery.
		if (ShownCar != null && ShownCar.IsBeingDelivered)
			PopupManager.CreateSkipDeliveryPopup(SkipDelivery);
	}

	private void SkipDelivery()
	{
		PlayerCar car = ShownCar;
		// Acts on the car shown when the popup is confirmed, paying its skip cost in premium
		// currency; if that fails, the car stays in delivery.
		if (PlayerData.TrySpendingCurrency(CurrencyType.Premium, car.Data.deliverySkipCost)) {
			car.SkipDelivery();
			ShowCar(shownIndex);
		} else {
			PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium);
		}
	}

	private void UpgradesAction()
	{
		MenuControl.instance.ShowPane(PaneType.Upgrades, true);
	}

	private void CustomizeAction()
	{
		MenuControl.instance.ShowPane(PaneType.Customize, true);
	}

	private void DealerAction()
	{
		MenuControl.instance.ShowPane(PaneType.CarShop, true);
	}
}
