/*
 * Shows either mechanic boost offers or fuel options, picked by the mode SetMode stores before the
 * pane is shown; Refresh rebuilds whichever view the mode and isFreeFuelChosen select. Boosts and
 * full refills are paid in premium currency here, while the tank extension and unlimited fuel go
 * through StoreManager, and the matching PlayerData events refresh the pane and leave it. Those
 * events and the store's init event are subscribed in WillShow and removed in WillHide and
 * WillDestroy. A boost purchase takes two steps: TryBuyingMechanic stores the option and cost, and
 * the confirmation popup's BuyMechanic callback spends it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MechanicPane : Pane
{
  public GameObject mainGroup; // Mechanic options themselves
  public GameObject mechActiveGroup;
  public GameObject mechInactiveGroup;
  public TextMesh racesLeftDisplay;

  public MechanicButton[] buttons;

  /// <summary>
  /// Set in Init from GameData; read by TryBuyingMechanic, BuyMechanic and FullRefillAction.
  /// </summary>
  MechanicData mechanicData;


  public GameObject fuelGroup;
  public GameObject freeFuelGroup;

  public GameObject upgradeTankButton; // We hide it when tank upgrade is bought
  public GameObject freeFuelButton;

  public FuelCountdownDisplay fuelCountdownDisplay;
  
  public TextMesh refillCostDisplay;
  public DisableableMenuButton fullRefillButton;
  public DisableableMenuButton unlimitedTankButton;
  public TextMesh tankUpgradePriceDisplay;
  public TextMesh unlimitedFuelPriceDisplay;

  public SpriteRenderer twitterFuelIcon;
  public SpriteRenderer followFuelIcon;

  /// <summary>
  /// True while the free-fuel sub-view is open; CanHide refuses to hide then and PrepareToHide
  /// closes it.
  /// </summary>
  bool isFreeFuelChosen;

  Mode currentMode;
  /// <summary>
  /// Option index and cost picked in TryBuyingMechanic, kept for the BuyMechanic confirmation
  /// callback.
  /// </summary>
  int selectedMechanicOption;
  int currentOptionCost;

  public enum Mode
  {
    Race,
    Fuel
  }

  /// <summary>
  /// Only stores the mode; the view changes on the next Refresh, such as the one in WillShow.
  /// </summary>
  public void SetMode (Mode mode)
  {
    currentMode = mode;
  }

  public override void Init ()
  {
    base.Init();

    mechanicData = GameData.instance.mechanic;
  }

  protected override void WillShow ()
  {
    base.WillShow();

    PlayerData.FuelTankExtendedEvent += UpgradeTankSuccess;
    PlayerData.UnlimitedFuelBoughtEvent += UnlimitedFuelBought;

    // If the store isn't ready yet, prices are set again from StoreInitialized once it is.
    if (!StoreManager.Instance.IsInitialized()) {
      StoreManager.Initd += StoreInitialized;
    }

    RefreshIAPPrices();
    Refresh();
  }

  protected override void WillHide ()
  {
    base.WillHide();

    StoreManager.Initd -= StoreInitialized;
    PlayerData.FuelTankExtendedEvent -= UpgradeTankSuccess;
    PlayerData.UnlimitedFuelBoughtEvent -= UnlimitedFuelBought;

    // Hiding turns off the tutorial leave hint that BuyMechanic turns on.
    MenuTutorialItems.instance.mechanicLeave.SetActive(false);
  }

  public override void WillDestroy ()
  {
    StoreManager.Initd -= StoreInitialized;
    PlayerData.FuelTankExtendedEvent -= UpgradeTankSuccess;
    PlayerData.UnlimitedFuelBoughtEvent -= UnlimitedFuelBought;
  }

  public override void Refresh ()
  {
    if (currentMode == Mode.Race) {
      fuelGroup.SetActive(false);

      // With mechanic races left only the remaining count is shown; the buy buttons appear once it
      // reaches 0.
      var active = PlayerData.MechanicRaces > 0;

      mainGroup.SetActive(true);
      mechActiveGroup.SetActive(active);
      mechInactiveGroup.SetActive(!active);

      if (active) {
        racesLeftDisplay.text = PlayerData.MechanicRaces.ToString();
      }
      else {
        var datas = GameData.instance.mechanic.boosts;
        // boosts must have at least buttons.Length entries, since both are indexed by i.
        for (int i = 0; i < buttons.Length; i++) {
          buttons[i].SetData(datas[i]);
        }

        // During the mechanic tutorial the first boost is shown free with a buy hint;
        // TryBuyingMechanic charges 0 under the same condition.
        if (TutorialManager.Instance.MechanicStep == MechanicTutorialStep.Explained ||
            TutorialManager.Instance.MechanicStep == MechanicTutorialStep.Started) {
          buttons[0].SetFree(datas[0]);
          MenuTutorialItems.instance.mechanicBuy.SetActive(true);
        }
      }
    }
    else { // FUEL MENU
      if (isFreeFuelChosen) {
        // A stored TWFollowed of 0, or none, shows the follow reward at full colour; any other
        // value fades it to 0.15 alpha.
        int currentFollowed = PlayerPrefs.GetInt("TWFollowed", 0);
        if (currentFollowed == 0) {
          followFuelIcon.color = Color.white;
        }
        else {
          var c = followFuelIcon.color;
          c.a = 0.15f;
          followFuelIcon.color = c;
        }

        SocialMedia.followFuelIcon = followFuelIcon;

        fuelGroup.SetActive(false);
        freeFuelGroup.SetActive(true);

        // The last tweet time is stored as DateTime ticks; the tweet reward is lit with no stored
        // time or after more than 12 hours, e.g. 13 hours ago is lit and 5 hours ago is faded.
        string timeTicks = PlayerPrefs.GetString("PrevTweetTimeTicks",
                                                 string.Empty);
        // twitterDelta only matters when a time is stored, because the empty case is decided first
        // in the check below.
        var twitterDelta = (System.DateTime.Now - System.DateTime.Now);
        if (!string.IsNullOrEmpty(timeTicks)) {
          var date = new System.DateTime(System.Convert.ToInt64(timeTicks));
          var now = System.DateTime.Now;
          twitterDelta = now - date;
        }

        if (string.IsNullOrEmpty(timeTicks) || twitterDelta.TotalHours > 12) {
          twitterFuelIcon.color = Color.white;
        }
        else {
          var c = twitterFuelIcon.color;
          c.a = 0.15f;
          twitterFuelIcon.color = c;
        }

        SocialMedia.twitterFuelIcon = twitterFuelIcon;
      }
      else {
        fuelGroup.SetActive(true);
        freeFuelGroup.SetActive(false);
      }

      mainGroup.SetActive(false);

      refillCostDisplay.text = GameData.instance.mechanic.fullRefillCost.ToString();

      // Each button is disabled once the player already has what it sells: a full tank, unlimited
      // fuel or the tank extension.
      fullRefillButton.SetEnabled(!PlayerData.IsFuelFull());
      unlimitedTankButton.SetEnabled(!PlayerData.UnlimitedFuel);
      upgradeTankButton.SetActive(!PlayerData.FuelTankExtension);

      // A full tank needs no countdown, so the scheduled refresh is cancelled; otherwise Refresh
      // reruns one second after the next refill, e.g. 30 seconds left schedules it in 31.
      if (PlayerData.IsFuelFull()) {
        fuelCountdownDisplay.SetActive(false);
        this.CancelInvoke(Refresh);
      }
      else {
        // A negative NextRefillSeconds hides the countdown.
        fuelCountdownDisplay.SetActive(FreeFuelTimer.Instance.NextRefillSeconds >= 0);
        fuelCountdownDisplay.Set(FreeFuelTimer.Instance.NextRefillSeconds, FreeFuelTimer.Instance.GetRefillTime());
        this.Reinvoke(Refresh, FreeFuelTimer.Instance.NextRefillSeconds + 1);
      }
      MenuTutorialItems.instance.mechanicBuy.SetActive(false);
    }
  }

  private void TryBuyingMechanic (int index)
  {
    selectedMechanicOption = index;
    var helpData = mechanicData.boosts[index];
    currentOptionCost = helpData.premiumCost;
    // Only the first boost during the tutorial is free; every other case uses premiumCost.
    if (index == 0 && (TutorialManager.Instance.MechanicStep == MechanicTutorialStep.Explained ||
         TutorialManager.Instance.MechanicStep == MechanicTutorialStep.Started)) {
      currentOptionCost = 0;
    }

    // Only a balance check; the currency is spent in BuyMechanic after the player confirms.
    if (PlayerData.CanSpendCurrency(CurrencyType.Premium, currentOptionCost)) {
      PopupManager.CreateBuyMechanicPopup(currentOptionCost, helpData.raceCount, BuyMechanic);
      // Counters rise when the confirmation popup opens; a free first boost still reports the
      // event without raising its counter.
      switch (index) {
        case 0:
        if (currentOptionCost != 0) {
          AdditionalAnalyticsData.TotalMechanicBoosts1Bought++;
        }
        Analytics.ReportEvent("premium_boost", new Dictionary<string, object> { { "mechanic_id_1", AdditionalAnalyticsData.TotalMechanicBoosts1Bought } });
        break;

        case 1:
        AdditionalAnalyticsData.TotalMechanicBoosts2Bought++;
        Analytics.ReportEvent("premium_boost", new Dictionary<string, object> { { "mechanic_id_2", AdditionalAnalyticsData.TotalMechanicBoosts2Bought } });
        break;

        case 2:
        AdditionalAnalyticsData.TotalMechanicBoosts3Bought++;
        Analytics.ReportEvent("premium_boost", new Dictionary<string, object> { { "mechanic_id_3", AdditionalAnalyticsData.TotalMechanicBoosts3Bought } });
        break;
      }
    }
    else {
      PopupManager.CreateInsufficientGoldPopup("popup_mech_not_enough");
    }
  }

  void BuyMechanic ()
  {
    var helpData = mechanicData.boosts[selectedMechanicOption];
    // Spending is tried again because the balance can change between the popup and the
    // confirmation.
    if (PlayerData.TrySpendingCurrency(CurrencyType.Premium, currentOptionCost)) {
      // The tutorial step counts only for the first option and only when strictly between Nothing
      // and TapAccept in enum order.
      if (selectedMechanicOption == 0 && TutorialManager.Instance.MechanicStep <  MechanicTutorialStep.TapAccept && TutorialManager.Instance.MechanicStep > MechanicTutorialStep.Nothing) {
        TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.FreeMechanicUsed);
        MenuTutorialItems.instance.mechanicBuy.SetActive(false);
        MenuTutorialItems.instance.mechanicLeave.SetActive(true);
      }
      PlayerData.SetMechanicRaces(helpData.raceCount);
      Refresh();
    }
    else {
      PopupManager.CreateInsufficientGoldPopup("popup_mech_not_enough");
    }
  }

  // Used by buttons.

  private void MechanicHelp1Action ()
  {
    TryBuyingMechanic(0);
  }

  private void MechanicHelp2Action ()
  {
    TryBuyingMechanic(1);
  }

  private void MechanicHelp3Action ()
  {
    TryBuyingMechanic(2);
  }

  void UpgradeTankSuccess ()
  {
    // Reached through PlayerData purchase events; the pane refreshes and then closes.
    Refresh();
    MenuControl.instance.GoBack();
  }

  void UnlimitedFuelBought ()
  {
    Refresh();
    MenuControl.instance.GoBack();
  }

  private void FullRefillAction ()
  {
    // On success the refill counter and event are recorded before refilling; the pane then
    // refreshes and closes.
    if (PlayerData.TrySpendingCurrency(CurrencyType.Premium, mechanicData.fullRefillCost)) {
      AdditionalAnalyticsData.TotalRefillsBought++;
      Analytics.ReportEvent("premium_fuel", new Dictionary<string, object> { { "refills_total", AdditionalAnalyticsData.TotalRefillsBought } });

      PlayerData.RefillFuel();
      Refresh();
      MenuControl.instance.GoBack();
    }
    else {
      PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium);
    }
  }

  private void UpgradeTankAction ()
  {
    // Store purchases need a connection; the outcome comes back through the PlayerData events
    // subscribed in WillShow.
    if (Device.IsConnected()) {
      StoreManager.Instance.PurchaseItem("ext_fuel");
    }
    else {
      PopupManager.CreateNoNetPopup();
    }
  }

  private void UnlimitedTankAction ()
  {
    if (Device.IsConnected()) {
      StoreManager.Instance.PurchaseItem("unlimited_fuel");
    }
    else {
      PopupManager.CreateNoNetPopup();
    }
  }

  private void FreeFuelAction ()
  {
    isFreeFuelChosen = true;

    Refresh();
  }

  private void WatchAction ()
  {
    // A missing video and a missing connection both give the no-video popup.
    if (MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.IsVideoReady() && Connectivity.IsInternetConnected()) {
      MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.TryShowRewardedVideo();
    }
    else {
      PopupManager.CreateNoVideoPopup();
    }
  }

  public override bool CanHide ()
  {
    // Closing is held back while the free-fuel group is visible.
    return !freeFuelGroup.activeSelf;
  }

  public override void PrepareToHide ()
  {
    // Closes the free-fuel sub-view and refreshes, which hides that group so CanHide becomes true.
    if (isFreeFuelChosen) {
      isFreeFuelChosen = false;
      Refresh();
    }
  }

  private void BackAction ()
  {
    MenuControl.instance.GoBack();
  }

  public void FollowOnTwitter()
  {
    SocialMedia.instance.FollowOnTwitter();
  }

  public void Tweet()
  {
    SocialMedia.instance.TweetForFuel();
  }

 private void RefreshIAPPrices ()
  {
    tankUpgradePriceDisplay.text = StoreManager.Instance.GetPriceStringFor("ext_fuel");
    unlimitedFuelPriceDisplay.text = StoreManager.Instance.GetPriceStringFor("unlimited_fuel");
  }

  void StoreInitialized ()
  {
    RefreshIAPPrices();
    // Unsubscribes itself, so the prices are set once per store initialization.
    StoreManager.Initd -= StoreInitialized;
  }
}
