/*
 * Shows the player's profile: name, car count, best quarter and half times overall and per tier,
 * lifetime totals, the unlocked tier sprite and a list of owned cars. Each show first runs the
 * base WillShow, which calls Init once, and then Refresh. Refresh rebuilds the car list from
 * scratch by destroying the old rows and stacking new ones downward from the saved slot position.
 * On hide, an edited name is written back to PlayerData.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfilePane : Pane
{
	private const string NoTimeString = "--.--";

	private const string CarItemOdd = "Prefabs/ProfileCarItemOdd";
	private const string CarItemEven = "Prefabs/ProfileCarItemEven";

	public OnScreenKeyboardField playerNameField;
	public TextMesh carsOwnedDisplay;
	public TextMesh quarterTimeDisplay;
	public TextMesh halfTimeDisplay;
	public TextMesh totalDistanceDisplay;
	public TextMesh totalCashDisplay;
	public TextMesh totalPremiumDisplay;
	public SpriteRenderer unlockedTierDisplay;
	public Transform carList;
	public Transform carSlot;

	private Vector3 initialCarSlotPosition;
	private List<ProfileCarItem> carItems = new List<ProfileCarItem>();
	public float carItemHeight = 20;

	public List<ProfileTierItem> tierItems = new List<ProfileTierItem>();

	public override void Init()
	{
		base.Init();

		// Init runs only once, so this captures the slot's start before any row moves it, and
		// ClearCarList can reset to it.
		initialCarSlotPosition = carSlot.localPosition;
	}

	protected override void WillShow()
	{
		base.WillShow();

		Refresh();
	}

	protected override void WillHide()
	{
		base.WillHide();

		// The name is saved only when the field differs from the stored name.
		if(playerNameField.text != PlayerData.Name)
			PlayerData.SetName(playerNameField.text);
	}

	public override void Refresh()
	{
		base.Refresh ();

		playerNameField.SetText(PlayerData.Name);

		carsOwnedDisplay.text = CarManager.Instance.GetPlayerCarCount().ToString();
		quarterTimeDisplay.text = GetFormattedTime(ProfileData.overallBestTime, RaceDistance.Quarter);
		halfTimeDisplay.text = GetFormattedTime(ProfileData.overallBestTime, RaceDistance.Half);

		totalDistanceDisplay.text = ProfileData.TotalDistance.ToString("f2", FormatHelper.numberFormatter);
		totalCashDisplay.text = ProfileData.TotalCash.ToString("n0", FormatHelper.numberFormatter);
		totalPremiumDisplay.text = ProfileData.TotalPremium.ToString("n0", FormatHelper.numberFormatter);

		unlockedTierDisplay.sprite = MenuSprites.GetTierSprite(RaceManager.Instance.ClampedUnlockedTier);

		// Tier best times are read by the same index as tierItems, so ProfileData.tierBestTimes
		// must have at least tierItems.Count entries.
		for(int i = 0; i < tierItems.Count; ++i)
		{
			BestTimePair pair = ProfileData.tierBestTimes[i];
			tierItems[i].SetTimes(GetFormattedTime(pair, RaceDistance.Quarter), GetFormattedTime(pair, RaceDistance.Half));
		}

		CreateCarList();
	}
		
	/// <summary>
	/// Any distance other than Quarter takes the half-mile branch, and a missing time shows as
	/// "--.--".
	/// </summary>
	string GetFormattedTime(BestTimePair timePair, RaceDistance distance)
	{
		if(distance == RaceDistance.Quarter)
			return timePair.HasBestQuarterTime ? FormatHelper.FormatTimeMillis(timePair.BestQuarterTime, true) : NoTimeString;
		else
			return timePair.HasBestHalfTime ? FormatHelper.FormatTimeMillis(timePair.BestHalfTime, true) : NoTimeString;
	}

	private void CreateCarList()
	{
		ClearCarList();

		PlayerCar[] playerCars = CarManager.Instance.GetPlayerCars();

		// Rows alternate prefabs, starting with the even one for the first car.
		bool isEven = true;
        
		foreach(var car in playerCars)
		{
			// create car item
			ProfileCarItem carItem = CreationHelper.SpawnLocal<ProfileCarItem>(isEven ? CarItemEven : CarItemOdd, carList, carSlot.localPosition);
			// Each row takes the slot's current position, then the slot drops by carItemHeight;
			// with 20, the third row sits 40 below the start.
			carSlot.SetLocalPositionY(carSlot.localPosition.y - carItemHeight);

			string bestTime = string.Format(StringManager.Get("profile_best_car"), GetFormattedTime(car.bestTime, RaceDistance.Quarter));
			carItem.Set(car.Data.displayName, car.GetParams().Rating.ToString(), bestTime);

			carItems.Add(carItem);

			isEven = !isEven;
		}
	}

	private void ClearCarList()
	{
		carSlot.localPosition = initialCarSlotPosition;

		if(carItems.Count > 0)
		{
			foreach(var carItem in carItems)
			{
				Destroy(carItem.gameObject);
			}

			carItems.Clear();
		}
	}

	private void NameAction()
	{
		// The name typed here is only saved when the pane hides.
		playerNameField.ToggleKeyboard(true);
	}
}
