using System;

using UnityEngine;


[Serializable]
public class RaceRequirementResolver 
{
    /// <summary>
    /// Holds the requirements from the latest ResolveRequirements call. Popup callbacks read this
    /// field when clicked, so a later call changes what an already open popup acts on.
    /// </summary>
    private RaceRequirementGroup currentRaceRequirements;

    /// <summary>
    /// Resolves a requirement and presents a popup with a second choice whether it wants to upgrade from,
    /// go ahead and race with a lower car or to buy the required car. The path it takes is the
    /// exapanded decision tree below:
    /// 0. Start
    /// if (0): Is there a car required-? (Special run like lockdown)
    ///     if (1): Does player own required car-? 
    ///         if (2): Select the required car
    ///     if (0): 
    ///         option-> buy required car./ No thanks 
    /// 
    /// if (0): Does the player need to check for a max rating-?
    ///     if (1): Does player need a specific tier-? (Race like Special delivery)
    ///         if (2): Does the player own the required tier car-? 
    ///             if (3): Select car in garage and exit
    ///         if (1): Select a car of that tier in the dealer, tell them to upgrade it but 
    ///         keep it as benchmark OR
    ///         show his first car from that tier and tell them to upgrade it.
    ///         option-> check out dealer / No thanks
    ///     if (1): Does player rating exceeds the max rating-? (Race like Pro)
    ///             if (2): How much is the difference-?
    ///                 if (3): show popup with rating difference between these banzos.
    ///                 with upgrade message
    ///                 Option-> Race without modifying ratings, Go to upgrades with suggested target
    ///                 tier, cancel.
    ///             if (2): same as if (3) from previous if statement.    
    /// 
    /// if (0): Is there a general tier requirement-? (Most races have rookie tier requirement and 
    ///they also have the best car passify)
    ///     if (1): Does the player have cars in the required tiers-? (fx Race like Amateur)
    ///         if (2): Pick the highest rated car from that tier and select it, exit.    
    ///     if: Show mechanic window telling player to buy a new car.
    ///     option-> Open dealer to that tier / no, thanks.
    /// 
    /// if: Default popup-> no abilities.
    /// </summary>
    public void ResolveRequirements(RaceData raceData, CarParams carParams, CarData carData)
    {
        // Built before any popup is spawned, so every callback below sees this race's
        // requirements.
        currentRaceRequirements = new RaceRequirementGroup(raceData, carParams, carData);

        //Check if we need an specific car to start the race - Special runs like lockdown
        if (!string.IsNullOrEmpty(currentRaceRequirements.carRequired))
        {
            bool ownsCar = CarManager.Instance.IsCarOwned(currentRaceRequirements.carRequired);
            // The && stops GetPlayerCar from being called for a car the player does not own.
            bool isBeingDelivered = ownsCar && CarManager.Instance.GetPlayerCar(currentRaceRequirements.carRequired).IsBeingDelivered;

            // A car still being delivered counts as unavailable, so it falls through to the buy
            // popup.
            if (ownsCar && !isBeingDelivered)
            {
                //Car is owned but not selected
                SpawnPopup("popup_car_invalid_label", "popup_car_invalid_owned", "popup_car_select", SelectCarForRequirements);
            }
            else
            {
				SpawnPopup("popup_car_invalid_label", "popup_car_invalid_buy", "popup_car_buy", BuySpecificCar);
            }
        }
        //If there is a rating requirement
        else if (currentRaceRequirements.ratingRequired.HasValue)
        {
			// Tiers are checked before rating. If the race has no tier string, IsTierAllowed
			// returns true and the flow goes on to the rating check.
			if (!currentRaceRequirements.IsTierAllowed(carData.tier))
            {
                //Needs to buy a car in one of the required tiers
                if (CarManager.Instance.GetPlayerCarCountForTiers(currentRaceRequirements.allowedTiers) > 0)
                {
                    SpawnPopup("popup_car_invalid_label", "popup_car_invalid_owned", "popup_car_select", SelectCarForRequirements);
                }
                else
                {
					SpawnPopup("popup_car_invalid_label", "popup_car_invalid_buy", "popup_car_buy", BuyTierCar);
                }
            }
            else if(carData.ratingBase < currentRaceRequirements.ratingRequired)
            {
                CharacterPopup popup = PopupManager.GetCleanBigCharPopup();
                popup.SetPic("agent");
		        // Any failure while formatting the rating text falls back to the generic localized
		        // body.
		        try {
                    int rating = carParams.Rating;
                    string label = string.Format(StringManager.Get("popup_your_overall"), rating.ToString("n0", FormatHelper.numberFormatter));
            
                    label += "\n";

                    // Rich-text colour tags highlight the max-rating line.
                    label += "<#E48900>";
                    label += string.Format(StringManager.Get("popup_max_overall"), currentRaceRequirements.ratingRequired.Value.ToString("n0", FormatHelper.numberFormatter));
                    label += "</color>";
                    

			        popup.SetBodyExplicit(label);
		        }
		        catch
		        {
			        popup.SetBody("popup_car_invalid_upgradable");
		        }
                // The grey button has no action and only closes. The lambdas read
                // currentRaceRequirements when clicked, not when the popup was built.
                popup.SetButtons(

                    new PopupButtonParams(
                        PopupButton.Variant.Grey,
                        null,
                        true,
                        "popup_okay"
                        ),

                    new PopupButtonParams(
                        PopupButton.Variant.Orange,
                        () => { MenuControl.instance.AutoAdjustAndGoRace(currentRaceRequirements.ratingRequired.Value); },
                        true,
                        "popup_modified_auto"
                        ),

                    new PopupButtonParams(
                        PopupButton.Variant.Orange,
                        () => { MenuControl.instance.ShowQuickUpgrades(currentRaceRequirements.ratingRequired.Value, raceData.targetTime, raceData.Tier); },
                        true,
                        "popup_modified_manual"
                        ));
            }
            else
            {
                //Needs to buy a car in one of the required tiers
				SpawnPopup("popup_car_invalid_label", "popup_car_invalid_buy", "popup_car_buy", BuyTierCarUnderRating);
            }
        }
        else
        {
            /*
             * If there is no rating requirement and no specific car requirement
             * then we only need to check the allowed tiers. This goes for open wheels
             * mostly and for some secondary races, like amateur, formula e or super car. 
             * Rookie is a special race that has both the tier requirement and an allowed groups
             * which is just all of the tier1 (starter) cars available.
             */
            if (CarManager.Instance.GetPlayerCarCountForTiers(currentRaceRequirements.allowedTiers) > 0)
			{
                // allowedTiers is passed on unchecked here and may be null when the race has no
                // tier string.
                SpawnPopup("popup_car_invalid_label", "popup_car_invalid_owned", "popup_car_select", SelectCarForRequirements);
			}
            else
            {
				SpawnPopup("popup_car_invalid_label", "popup_car_invalid_buy", "popup_car_buy", BuyTierCar);
            }
        }
    }
    
    /// <summary>
    /// Spawns a popup with a single confirmation button - this is a duplication of the code in OpenWheels race
    /// </summary>
    private void SpawnPopup(string label, string body, string confirmButtonLabel, System.Action confirmButtonAction)
    {
        Popup popup = PopupManager.GetCleanPopup();

        popup.SetLabel(label);
        popup.SetBody(body);

        // The grey "no thanks" button carries no action. Only the orange button runs
        // confirmButtonAction.
        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                    ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                confirmButtonAction,
                true,
                confirmButtonLabel
                    )
                );
    }

    /// <summary>
    /// Takes the player to the dealer, to see the specific car that is needed
    /// as per the race requirements.
    /// </summary>
    private void BuySpecificCar()
    {
        if (currentRaceRequirements != null && currentRaceRequirements.carRequired != null)
        {
            DealerPane dealerPane = MenuControl.instance.dealerPane;
            dealerPane.SetForSpecificCar(currentRaceRequirements.carRequired);
            MenuControl.instance.ShowPane(PaneType.CarShop, true);

        }
    }
    
    /// <summary>
    /// Takes the player to the dealer, to see the best car that matches the tier
    /// requirements as needed by the race requirements
    /// </summary>
    private void BuyTierCar()
    {
        if (currentRaceRequirements != null)
        {
            DealerPane dealerPane = MenuControl.instance.dealerPane;
            // When the race has no tier requirement, GetHighestAllowedTier returns 5.
            dealerPane.SetForSpecificTier(currentRaceRequirements.GetHighestAllowedTier());
            MenuControl.instance.ShowPane(PaneType.CarShop, true);
        }
    }
    
    /// <summary>
    /// Takes the player to the dealer, to see the best car that matches the tier
    /// requirements as needed by the race requirements
    /// </summary>
    private void BuyTierCarUnderRating()
    {
        if (currentRaceRequirements != null)
        {
            DealerPane dealerPane = MenuControl.instance.dealerPane;
            // The dealer opens on the highest allowed tier. The rating cap is not used to pick the
            // tier.
            dealerPane.SetForSpecificTier(currentRaceRequirements.GetHighestAllowedTier());
            MenuControl.instance.ShowPane(PaneType.CarShop, true);
        }
    }

    /// <summary>
    /// Automatically selects a car in the garage that is able to satisfy the race
    /// requirements. If one isn't available it takes the player to the garage with
    /// a forced tier filter
    /// </summary>
    private void SelectCarForRequirements()
    {
        if (currentRaceRequirements != null)
        {
            // The specific-car case is checked first, in the same order as ResolveRequirements.
            if (currentRaceRequirements.carRequired != null)
            {
                // If the required car is not owned, the click does nothing.
                if (CarManager.Instance.IsCarOwned(currentRaceRequirements.carRequired))
                {
                    // The current car is set first, so the pane refresh and the info bar reset
                    // both see the new car.
                    CarManager.Instance.CurrentPlayerCarId = currentRaceRequirements.carRequired;
                    MenuControl.instance.RefreshCurrentPane();
                    //Refresh the infobar so that if the player changes its car in the garage the damage thing gets reset and reevaluated. BUGFIX for not having it refresh
                    Menu.PlayerInfo.InfoBar.instance.ResetCar();
                }
            }
            else if (currentRaceRequirements.ratingRequired.HasValue)
            {
                // This re-reads the player's current car at click time, not the car passed to
                // ResolveRequirements.
                CarParams carParams = CarManager.Instance.CurrentPlayerCar.GetParams();
                CarData carData = CarManager.Instance.GetCar(carParams.id);
                // If the current car's tier is already allowed, nothing happens.
                if (!currentRaceRequirements.IsTierAllowed(carData.tier))
                {
                    ShowCarInGarage(currentRaceRequirements.allowedTiers);
                }
            }
            else
            {
                ShowCarInGarage(currentRaceRequirements.allowedTiers);
            }
        }
    }

    public void ShowCarInGarage(int[] allowedTiers)
    {
        // A null or empty id means no owned car fits the given tiers.
        String carId = CarManager.Instance.GetBestPlayerCarForTiers(allowedTiers);
        if (String.IsNullOrEmpty(carId))
        {
            MenuControl.instance.ShowPane(PaneType.Garage, true);
            // ForceTier runs after the pane is shown and takes the last entry, so allowedTiers
            // must be non-null and non-empty.
            MenuControl.instance.garagePane.ForceTier(allowedTiers[allowedTiers.Length - 1]);
        }
        else
        {
            // The car is selected and the info bar reset before the garage opens, so the garage
            // shows the new selection.
            CarManager.Instance.SelectBestPlayerCarForTiers(allowedTiers);
            Menu.PlayerInfo.InfoBar.instance.ResetCar();
            MenuControl.instance.ShowPane(PaneType.Garage, true);
        }
    }
    
    private static string GetTag()
    {
        return "[RaceReqResolver] ";
    }
}
