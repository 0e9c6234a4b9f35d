/*
 * Pane for buying the seven upgrade types of a car and fitting sub-parts into their sockets. It
 * works on the current player car, or on a car set by SetForcedCar until the pane hides. Refresh
 * redraws everything from the car's CarUpgradeStatus for the selected type; buying goes TryBuying,
 * then a confirmation popup, then Buy, which spends, records the spend, upgrades and may open a
 * delivery window. Choosing a socket opens a SubPartPicker filtered to matching inventory items;
 * the picker's close event clears the selection, hooked in Init and unhooked in WillDestroy.
 */
using System;
using UnityEngine;
using Menu.PlayerInfo;

public class UpgradePane : Pane
{
	/// <summary>
	/// Unlocked levels reach at most 5; at 5 no purchase is offered and the maxed mark shows.
	/// </summary>
	private const int MaxLevel = 5;

	/// <summary>
	/// Order used by the next and previous actions to cycle upgrade types, wrapping at both ends.
	/// </summary>
	private static readonly UpgradeType[] upgradeOrder = {
		UpgradeType.Tires, UpgradeType.Nitro, UpgradeType.Intake, UpgradeType.Engine,
		UpgradeType.Gearbox, UpgradeType.Turbo, UpgradeType.Body
	};

	public UpgradeButtonGroup upgradeButtons;
	public SpriteRenderer upgradePic;
	public StringLabel upgradeNameDisplay;
	public StringLabel stageDisplay;
	public StringLabel nextStageDisplay;
	public CarInfoDisplay carInfoDisplay;
	public StatDisplayGroup statDisplay;
	public PriceButtonGroup priceButtonGroup;
	public GameObject maxedMark;
	public DeliveryButtonGroup deliveryButtonGroup;

	public SubPartSocketDisplay[] socketDisplays;
	public SubPartPicker subPartPicker;
	public SubPartReplacePrompt replacePrompt;

	private UpgradeType upgradeType = UpgradeType.Tires;
	private string forcedCarId;
	/// <summary>
	/// -1 means no socket is selected, so no display is focused.
	/// </summary>
	private int selectedSocket = -1;

	PlayerCar Car
	{
		// Callers check the result for null before using it.
		get { return forcedCarId != null ? CarManager.Instance.GetPlayerCar(forcedCarId) : CarManager.Instance.CurrentPlayerCar; }
	}

	public void SetForcedCar(string carId)
	{
		forcedCarId = carId;
	}

	public void SetUpgrade(UpgradeType upgradeType)
	{
		this.upgradeType = upgradeType;
		selectedSocket = -1;
		// Redraws only while visible; WillShow refreshes when the pane next opens.
		if (gameObject.activeSelf)
			Refresh();
	}

	public override void Init()
	{
		base.Init();
		priceButtonGroup.Init();
		subPartPicker.ClosedEvent += SubPartPickerClosed;
	}

	protected override void WillShow()
	{
		base.WillShow();
		// Closing the picker and prompt first keeps a selection from an earlier visit from
		// showing.
		subPartPicker.Close();
		replacePrompt.Close();
		Refresh();
	}

	protected override void WillHide()
	{
		base.WillHide();
		// A forced car lasts for one showing only.
		forcedCarId = null;
	}

	public override void WillDestroy()
	{
		subPartPicker.ClosedEvent -= SubPartPickerClosed;
	}

	public override void Refresh()
	{
		PlayerCar car = Car;
		upgradeButtons.SetUpgradeActive(upgradeType);
		statDisplay.SetActive(car != null);
		// Without a car the purchase controls, maxed mark and every socket display are hidden.
		if (car == null) {
			priceButtonGroup.SetActive(false);
			deliveryButtonGroup.SetActive(false);
			maxedMark.SetActive(false);
			RefreshSockets(null);
			return;
		}

		CarUpgradeStatus status = car.upgradeStatuses[upgradeType];
		int owned = status.UnlockedLevel;
		// The next level is buyable only below the max and while no earlier purchase of this type
		// is still being delivered.
		bool canBuyNext = owned < MaxLevel && !status.IsBeingDelivered;

		// Shows the next level's picture, capped at the max: owned 2 shows level 3, owned 5 shows
		// level 5.
		upgradePic.sprite = MenuSprites.GetUpgradeSprite(upgradeType, Mathf.Min(owned + 1, MaxLevel));
		upgradeNameDisplay.RefreshWithId("upgrade_" + upgradeType.ToString().ToLowerInvariant());
		stageDisplay.Refresh("upgrades_stage", owned.ToString(), MaxLevel.ToString());
		carInfoDisplay.SetPlayerCar(car);

		StatGroup stats = car.GetCurrentStats();
		statDisplay.SetBoundsForTier(car.Data.tier);
		statDisplay.Set(stats);
		if (canBuyNext) {
			Upgrade next = car.Data.GetUpgrade(upgradeType, owned + 1);
			nextStageDisplay.RefreshWithId(next.description);
			// The stat preview is the difference from the status's UsedLevel to the next level.
			statDisplay.Set(stats, car.Data.GetDifferenceBetweenUpgrades(upgradeType, status.UsedLevel, owned + 1));
			statDisplay.SetRating(car.GetRating(), car.GetRating(upgradeType, owned + 1));
			priceButtonGroup.SetPrice(next.price);
		} else {
			// At the max or during a delivery, the current level's description is shown instead.
			nextStageDisplay.RefreshWithId(car.Data.GetUpgrade(upgradeType, owned).description);
			statDisplay.SetRating(car.GetRating());
		}
		priceButtonGroup.SetActive(canBuyNext);
		maxedMark.SetActive(owned == MaxLevel);

		deliveryButtonGroup.SetActive(status.IsBeingDelivered);
		if (status.IsBeingDelivered)
			deliveryButtonGroup.SetDelivery(car.Data.GetUpgrade(upgradeType, owned).deliverySkipCost, status.DeliverySeconds);

		RefreshSockets(car);
	}

	private void RefreshSockets(PlayerCar car)
	{
		// With no car the socket array is empty, so every display hides and car is never used in
		// the loop.
		SubPartTemplate.Socket[] sockets = car != null ? car.GetSubPartSockets(upgradeType) : new SubPartTemplate.Socket[0];
		for (int i = 0; i < socketDisplays.Length; i++) {
			SubPartSocketDisplay display = socketDisplays[i];
			if (i >= sockets.Length) {
				display.SetActive(false);
				continue;
			}
			SubPart part = car.GetFittedSubPart(upgradeType, i);
			// A locked socket shows as locked even if a part is fitted; otherwise fitted beats
			// empty.
			if (car.IsSubPartSocketLocked(upgradeType, i))
				display.SetLocked(sockets[i].type);
			else if (part != null)
				display.SetPart(part.type, part.rarity);
			else
				display.SetNoPart(sockets[i].type);
			display.SetFocused(i == selectedSocket);
		}
	}

	public void NextUpgradeAction()
	{
		// From Body (index 6) next gives (6+1)%7=0, Tires; previous from Tires gives (0+7-1)%7=6,
		// Body.
		int index = Array.IndexOf(upgradeOrder, upgradeType);
		SetUpgrade(upgradeOrder[(index + 1) % upgradeOrder.Length]);
	}

	public void PrevUpgradeAction()
	{
		int index = Array.IndexOf(upgradeOrder, upgradeType);
		SetUpgrade(upgradeOrder[(index + upgradeOrder.Length - 1) % upgradeOrder.Length]);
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
		PlayerCar car = Car;
		if (car == null)
			return;
		CarUpgradeStatus status = car.upgradeStatuses[upgradeType];
		// Rechecks the same conditions as Refresh, since the action can arrive before a redraw.
		if (status.UnlockedLevel >= MaxLevel || status.IsBeingDelivered)
			return;

		Price price = car.Data.GetUpgrade(upgradeType, status.UnlockedLevel + 1).price;
		// A price that lists some currency but not this one ignores the press; a price with no
		// currency at all passes through.
		if (price.HasAnyPrice() && !price.HasCurrency(currency))
			return;
		int amount = price.GetCurrency(currency);
		// Captured so confirming buys the type selected now, even if the user switches type before
		// confirming.
		UpgradeType type = upgradeType;
		if (PlayerData.CanSpendCurrency(currency, amount))
			PopupManager.CreateBuyUpgradePopup(currency, amount, () => Buy(car, type, currency, amount));
		else
			PopupManager.CreateInsufficientFundsPopup(currency);
	}

	private void Buy(PlayerCar car, UpgradeType type, CurrencyType currency, int amount)
	{
		// Spends again at confirmation, since funds may have changed after the check in TryBuying.
		if (!PlayerData.TrySpendingCurrency(currency, amount)) {
			PopupManager.CreateInsufficientFundsPopup(currency);
			return;
		}
		if (currency == CurrencyType.Cash)
			ProfileData.AddUpgradeCashSpent(amount);
		else if (currency == CurrencyType.Premium)
			ProfileData.AddUpgradePremiumSpent(amount);

		// The old rating is read before the purchase so the rating animation runs from old to new.
		int oldRating = car.GetRating();
		CarManager.Instance.BuyUpgrade(car, type);
		// The level after purchase is used to look up whether that stage is being delivered.
		int level = car.GetMaxOwnedStage(type);
		Refresh();
		statDisplay.SetRatingAnimated(oldRating, car.GetRating());
		InfoBar.instance.ResetCar();

		if (car.IsUpgradeBeingDelivered(type, level)) {
			DeliveryWindow deliveryWindow = DeliveryWindow.instance;
			deliveryWindow.SetSprite(MenuSprites.GetUpgradeSprite(type, level));
			deliveryWindow.SetDeliveryConfirmation(car.UpgradeDeliverySeconds(type, level), car.Data.GetUpgrade(type, level).deliverySkipCost,
				() => { car.SkipUpgradeDelivery(type); Refresh(); });
			deliveryWindow.Show();
		}
	}

	private void SkipDeliveryAction()
	{
		PlayerCar car = Car;
		// A skip is offered only while the selected type is being delivered.
		if (car != null && car.upgradeStatuses[upgradeType].IsBeingDelivered)
			PopupManager.CreateSkipDeliveryPopup(SkipDelivery);
	}

	private void SkipDelivery()
	{
		PlayerCar car = Car;
		// The skip cost is read at confirmation time, from the car's max owned stage for the
		// selected type.
		int skipCost = car.Data.GetUpgrade(upgradeType, car.GetMaxOwnedStage(upgradeType)).deliverySkipCost;
		// On failure nothing changes and the insufficient-funds popup is shown.
		if (PlayerData.TrySpendingCurrency(CurrencyType.Premium, skipCost)) {
			car.SkipUpgradeDelivery(upgradeType);
			Refresh();
		} else {
			PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium);
		}
	}

	public void SubPartSocketSelected(int socket)
	{
		PlayerCar car = Car;
		// Socket indices outside the type's socket array are ignored.
		if (car == null || socket < 0 || socket >= car.GetSubPartSockets(upgradeType).Length)
			return;
		if (car.IsSubPartSocketLocked(upgradeType, socket)) {
			LockedSubPartSocketPressed(socket);
			return;
		}

		selectedSocket = socket;
		SubPartType type = car.GetSubPartSockets(upgradeType)[socket].type;
		// Keeps inventory items whose id maps to a sub-part of the car's tier and this socket's
		// type; items with no matching sub-part are left out.
		subPartPicker.OpenFor(Array.FindAll(PlayerData.GetItems(), item => {
			SubPart part = CarManager.Instance.GetSubPart(item.id);
			return part != null && part.tier == car.Data.tier && part.type == type;
		}));
		// Redraws the sockets so the selected one shows focus.
		RefreshSockets(car);
	}

	public void LockedSubPartSocketPressed(int socket)
	{
		PlayerCar car = Car;
		Popup popup = PopupManager.GetCleanPopup();
		popup.Init(null);
		popup.SetLabel("upgrades_socket_locked_label");
		// The socket's required level fills the body text.
		popup.SetBody("upgrades_socket_locked", car.GetSubPartSockets(upgradeType)[socket].requiredLevel.ToString());
		popup.SetButtons(new PopupButtonParams(PopupButton.Variant.Grey, null, true, "popup_ok"));
	}

	private void FitSubPartAction()
	{
		PlayerCar car = Car;
		SubPart part = subPartPicker.GetFirstFocusedSubPart();
		// Needs a car, a focused part in the picker and a selected socket.
		if (car == null || part == null || selectedSocket < 0)
			return;

		SubPart fitted = car.GetFittedSubPart(upgradeType, selectedSocket);
		// With a part already fitted, the replace prompt asks first and fits only when confirmed.
		if (fitted != null)
			replacePrompt.ShowFor(fitted, part, () => FitSubPart(car, part));
		else
			FitSubPart(car, part);
	}

	private void FitSubPart(PlayerCar car, SubPart part)
	{
		// Takes one of the part out of the inventory, by its invId, before fitting it.
		PlayerData.AddItem(part.invId, -1);
		car.FitSubPart(upgradeType, selectedSocket, part);
		subPartPicker.Close();
		Refresh();
		InfoBar.instance.ResetCar();
	}

	private void SubPartPickerClosed()
	{
		// Closing the picker drops the selection and its focus highlight.
		selectedSocket = -1;
		RefreshSockets(Car);
	}
}
