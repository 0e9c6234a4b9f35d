/*
 * Runs the menu scene: it sets up global game state, hides every pane and window at start, and
 * shows one pane at a time with a back-navigation history. A pane change has two steps. ChangeTo
 * queues the new pane and hides the current one. PaneHidden, when called for that pane, runs
 * ShowNext, and PaneShown clears the changing flag that blocks InputEnabled in the meantime. Race
 * starts are checked for car, requirements, fuel and bet before the race scene loads. Level-up
 * popups appear as levels become unannounced.
 */
using System.Collections.Generic;
using Menu.PlayerInfo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. OnDestroy clears it only while it still points at this object.
    /// </summary>
    public static MenuControl instance;

    public static bool InputSuppressed { get; set; }

    public static bool InputEnabled
    {
        // Input is off while suppressed, while no menu exists, and from ChangeTo until the new
        // current pane reports PaneShown.
        get { return !InputSuppressed && instance && !instance.changingPane; }
    }

    /// <summary>
    /// Scene name loaded by GoRace once every check passes.
    /// </summary>
    public const string RaceScene = "Race";

    public InfoBar infoBar;
    public MenuAudio menuAudio;
    public MapPane mapPane;
    public MechanicPane mechanicPane;
    public DailyPane dailyPane;
    public CarShowcase mainShowcase;
    public CarShowcase specialShowcase;
    public CarPreviewGenerator previewGenerator;
    public GaragePane garagePane;
    public DealerPane dealerPane;
    public UpgradePane upgradePane;
    public CustomizeCarPane customizePane;
    public BossCarPane bossCarPane;
    public DeliveryWindow deliveryWindow;
    public NotificationsPromptWindow notifPromptWindow;
    public MenuTutorialItems tutorialItems;
    public RaterWindow raterWindow;
    public RankingWindow rankingWindow;
    public RankingWindow rankingWindowMultiplayer;
    public QuickUpgradesWindow quickUpgradesWindow;
    public VersusPane versusPane;
    public ShopPane shopPane;
    public DailyRewardsPane dailyRewardsPane;
    public DailyTasksPane dailyTasksPane;
    public LootboxUnpackWindow lootboxUnpackWindow;
    public CarPreviewGenerator promoPackPreviewGenerator;
    public OptionsPane optionsPane;
    public ProfilePane profilePane;
    public CreditsWindow creditsWindow;
    public AgentWindow agentWindow;
    public PopupLevel levelPopup;
    public SocialRewardsPane socialRewardsPane;
    public SocialPromotionWindow socialPromotionWindow;
    public SocialPromotion socialPromotion;

    private Pane currentPane;
    /// <summary>
    /// Holds the pane waiting for the current one to finish hiding. It is null when no change is
    /// pending.
    /// </summary>
    private Pane nextPane;
    private bool changingPane;
    /// <summary>
    /// Stack of pane types. ShowPane pushes when addToStack is set, GoBack pops, and GoBackTo
    /// trims.
    /// </summary>
    private readonly List<PaneType> history = new List<PaneType>();
    private readonly RaceRequirementResolver requirementResolver = new RaceRequirementResolver();
    /// <summary>
    /// The last race passed to GoRace, so the parameterless GoRace can retry it.
    /// </summary>
    private RaceData raceToStart;

    /// <summary>
    /// Awake runs before Start, so global data and restored car upgrades are ready before the first
    /// pane is shown.
    /// </summary>
    private void Awake()
    {
        instance = this;
        Global.Init();
        Global.LateInit();
        // Upgrades lowered for the last race come back before the info bar draws the car.
        CarManager.Instance.suppressAutomaticFitting = false;
        CarManager.Instance.RestorePreRaceUpgrades();
        DailyTasksManager.Create();
    }

    /// <summary>
    /// Every pane and window starts hidden, so only the map shown at the end is visible. The final
    /// AnnounceLevelUp covers a level gained before the menu loaded.
    /// </summary>
    private void Start()
    {
        mapPane.gameObject.SetActive(false);
        mechanicPane.gameObject.SetActive(false);
        dailyPane.gameObject.SetActive(false);
        mainShowcase.gameObject.SetActive(false);
        previewGenerator.gameObject.SetActive(false);
        garagePane.gameObject.SetActive(false);
        dealerPane.gameObject.SetActive(false);
        upgradePane.gameObject.SetActive(false);
        customizePane.gameObject.SetActive(false);
        bossCarPane.gameObject.SetActive(false);
        specialShowcase.gameObject.SetActive(false);
        deliveryWindow.Init();
        deliveryWindow.Hide();
        notifPromptWindow.Hide();
        // Static event subscription, removed in OnDestroy, so a delivered player car opens the
        // delivery window.
        CarManager.PlayerCarDeliveredEvent += CarDelivered;
        raterWindow.Hide();
        rankingWindow.Hide();
        rankingWindowMultiplayer.Hide();
        quickUpgradesWindow.gameObject.SetActive(false);
        versusPane.gameObject.SetActive(false);
        shopPane.gameObject.SetActive(false);
        dailyRewardsPane.gameObject.SetActive(false);
        dailyTasksPane.gameObject.SetActive(false);
        lootboxUnpackWindow.SetActive(false);
        optionsPane.gameObject.SetActive(false);
        profilePane.gameObject.SetActive(false);
        creditsWindow.Hide();
        agentWindow.Init();
        levelPopup.SetActive(false);
        socialRewardsPane.gameObject.SetActive(false);
        socialPromotionWindow.Hide();
        PlayerData.ChangedEvent += AnnounceLevelUp;
        ShowPane(PaneType.Map);
        AnnounceLevelUp();
    }

    private void OnDestroy()
    {
        // This check stops a newer menu's instance from being cleared when an older menu is
        // destroyed.
        if (instance == this)
            instance = null;
        CarManager.PlayerCarDeliveredEvent -= CarDelivered;
        PlayerData.ChangedEvent -= AnnounceLevelUp;
    }

    /// <summary>
    /// Unmapped types return null, which ShowPane and ChangeTo both ignore.
    /// </summary>
    private Pane GetPane(PaneType type)
    {
        switch (type) {
            case PaneType.Map: return mapPane;
            case PaneType.Mechanic: return mechanicPane;
            case PaneType.Daily: return dailyPane;
            case PaneType.Garage: return garagePane;
            case PaneType.CarShop: return dealerPane;
            case PaneType.Upgrades: return upgradePane;
            case PaneType.Customize: return customizePane;
            case PaneType.BossCar: return bossCarPane;
            case PaneType.Versus: return versusPane;
            case PaneType.Shop: return shopPane;
            case PaneType.DailyRewards: return dailyRewardsPane;
            case PaneType.DailyTasks: return dailyTasksPane;
            case PaneType.Options: return optionsPane;
            case PaneType.Profile: return profilePane;
            case PaneType.SocialRewards: return socialRewardsPane;
            default: return null;
        }
    }

    public void ShowPane(PaneType type, bool addToStack = false)
    {
        Pane pane = GetPane(type);
        // An unknown type, or the pane that is already current, does nothing and pushes nothing
        // onto the history.
        if (!pane || pane == currentPane)
            return;

        // Pushes the type of the pane being left, so GoBack returns to it. For example, Map then
        // ShowShop pushes Map.
        if (addToStack && currentPane)
            history.Add(currentPane.type);
        // Tags the pane with its type, which is what a later history push reads from currentPane.
        pane.type = type;
        ChangeTo(pane);
    }

    public void GoBack()
    {
        // With an empty history, back always leads to the map.
        PaneType previous = PaneType.Map;
        if (history.Count > 0) {
            previous = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
        }
        ChangeTo(GetPane(previous));
    }

    public void GoBackTo(PaneType type)
    {
        // Removes the last occurrence of the type and everything pushed after it. For example,
        // [Map, Garage, Upgrades] with Garage leaves [Map]. A type not in the history leaves the
        // history unchanged.
        int index = history.LastIndexOf(type);
        if (index >= 0)
            history.RemoveRange(index, history.Count - index);
        ChangeTo(GetPane(type));
    }

    public void RefreshCurrentPane()
    {
        if (currentPane)
            currentPane.Refresh();
    }

    public void ShowShop()
    {
        ShowPane(PaneType.Shop, true);
    }

    public void ShowShop(CurrencyType currency)
    {
        // The currency is set on the shop before the pane opens.
        shopPane.ForceWindow(currency);
        ShowShop();
    }

    public void ShowDailyRewards()
    {
        // When daily rewards are disabled the call does nothing.
        if (DailyRewardsManager.Instance.IsEnabled)
            ShowPane(PaneType.DailyRewards, true);
    }

    public void ShowDailyTasks()
    {
        if (DailyTasksManager.Instance.IsShowingEnabled())
            ShowPane(PaneType.DailyTasks, true);
    }

    public void ShowUpgrades(string carId, UpgradeType upgradeType, int level)
    {
        // The forced car and upgrade type are set before the pane shows, so it opens on them.
        upgradePane.SetForcedCar(carId);
        upgradePane.SetUpgrade(upgradeType);
        ShowPane(PaneType.Upgrades, true);
    }

    private void CarDelivered(PlayerCar car)
    {
        // The delivery window is filled with the car's data and id before it is shown.
        deliveryWindow.SetForCar(car.Data);
        deliveryWindow.SetDeliveredCar(car.carId);
        deliveryWindow.Show();
    }

    public void ShowOptions()
    {
        ShowPane(PaneType.Options, true);
    }

    public void ShowProfile()
    {
        ShowPane(PaneType.Profile, true);
    }

    public void ShowSocialRewards()
    {
        ShowPane(PaneType.SocialRewards, true);
    }

    private void AnnounceLevelUp()
    {
        // Zero means no level is waiting. While a popup is open, no new one starts.
        int level = PlayerData.UnannouncedLevel;
        if (level == 0 || levelPopup.gameObject.activeSelf)
            return;
        // The level is marked announced before the popup opens. This method is also handed to the
        // popup.
        PlayerData.LevelAnnounced(level);
        // Level data is indexed from level 2, so level 2 reads entry 0 and level 5 reads entry 3.
        levelPopup.Show(level, GameData.instance.levels[level - 2], AnnounceLevelUp);
    }

    // A level reached in the menu shows once no level popup is open.
    private void Update()
    {
        AnnounceLevelUp();
    }

    public void ShowMechanic(MechanicPane.Mode mode)
    {
        // The mode is set before the pane is shown, so it opens in that mode.
        mechanicPane.SetMode(mode);
        ShowPane(PaneType.Mechanic, true);
    }

    public void ShowVersus(int tier)
    {
        // The tier is set before the pane is shown.
        versusPane.tier = tier;
        ShowPane(PaneType.Versus, true);
    }

    public void GoRace(RaceData raceData)
    {
        // Stored for the parameterless GoRace, which the quick-upgrade path uses.
        raceToStart = raceData;
        // Daily and tutorial races use the opponent's car parameters instead of the player's own
        // car.
        bool ownCar = raceData.Variant != RaceVariant.Daily && raceData.Variant != RaceVariant.Tutorial;
        PlayerCar car = CarManager.Instance.CurrentPlayerCar;
        if (!ownCar) {
            GoRace(raceData, raceData.GetOpponent().carParams.Clone());
        } else if (car == null) {
            // With no current car, the popup's action opens the car shop with a history push.
            PopupManager.CreateInfoPopup(() => ShowPane(PaneType.CarShop, true), null, "popup_car_invalid_label", "popup_car_invalid_buy");
        } else if (!raceData.IsCarValid(car.GetParams())) {
            // A car that fails the race's checks goes to the requirement resolver instead of
            // racing.
            requirementResolver.ResolveRequirements(raceData, car.GetParams(), car.Data);
        } else {
            GoRace(raceData, car.GetParams());
        }
    }

    public void GoRace()
    {
        GoRace(raceToStart);
    }

    public void ShowQuickUpgrades(int maxRating, int targetTime, int tier)
    {
        // The window gets its rating cap and target time before it is shown.
        quickUpgradesWindow.SetReqRating(maxRating);
        quickUpgradesWindow.SetTargetTime(targetTime, tier);
        quickUpgradesWindow.Show();
    }

    public void AutoAdjustAndGoRace(int maxRating)
    {
        // Upgrades are recorded first so the menu's Awake can restore them after the race. Then
        // the current car is lowered to the rating cap.
        CarManager.Instance.RecordPreRaceUpgrades();
        CarManager.Instance.LowerUpgradesToRating(CarManager.Instance.CurrentPlayerCar, maxRating);
        GoRace();
    }

    public void GoRace(RaceData raceData, CarParams carParams)
    {
        // The fuel check comes before any cost is taken. Lacking fuel opens a popup that leads to
        // the mechanic's fuel mode.
        if (!PlayerData.HasFuelFor(raceData.fuelCost)) {
            PopupManager.CreateNoFuelPopup(() => ShowMechanic(MechanicPane.Mode.Fuel));
            return;
        }
        VersusRaceData versusRace = raceData as VersusRaceData;
        // A versus race pays its bet here. If the player cannot pay, the race stops before any
        // fuel or boost is used.
        if (versusRace != null && !PlayerData.TrySpendingCurrency(CurrencyType.Versus, versusRace.betValue)) {
            PopupManager.CreateInsufficientFundsPopup(CurrencyType.Versus);
            return;
        }
        if (carParams.isBoosted) {
            // A boosted car uses up one mechanic race and adds to the profile's boost count.
            PlayerData.SetMechanicRaces(PlayerData.MechanicRaces - 1);
            ProfileData.AddPowerBoost();
        }
        // Fuel is spent only after every check has passed. Then the race is registered and the
        // race scene loads.
        PlayerData.UseFuel(raceData.fuelCost);
        ProfileData.FuelUsed(raceData.fuelCost);
        Race.SetNew(raceData, carParams);
        SceneManager.LoadScene(RaceScene);
    }

    private void ChangeTo(Pane pane)
    {
        // The same guard as ShowPane, because GoBack and GoBackTo call this directly.
        if (!pane || pane == currentPane)
            return;

        // A pane that refuses to hide gets PrepareToHide and the change is dropped. Nothing is
        // queued and the changing flag is not set.
        if (currentPane && !currentPane.CanHide()) {
            currentPane.PrepareToHide();
            return;
        }

        nextPane = pane;
        changingPane = true;
        // With no current pane, as on the first show, the next pane is shown at once. Otherwise
        // the change waits for PaneHidden.
        if (currentPane) {
            currentPane.Hide();
        } else {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        currentPane = nextPane;
        nextPane = null;
        if (infoBar) {
            infoBar.Toggle(currentPane.hasTopBar);
            // The back button never shows on the map pane.
            infoBar.ToggleBackButton(currentPane.hasBackOnTopBar && currentPane != mapPane);
        }
        currentPane.Show();
    }

    public void PaneWillHide(Pane pane)
    {
    }

    public void PaneHidden(Pane pane)
    {
        // Only the current pane finishing its hide, with a pane queued, moves the change on. Other
        // calls are ignored.
        if (pane == currentPane && nextPane)
            ShowNext();
    }

    public void PaneShown(Pane pane)
    {
        // Only the pane that is now current ends the change, so a late call from another pane
        // cannot re-enable input early.
        if (pane == currentPane)
            changingPane = false;
    }
}
