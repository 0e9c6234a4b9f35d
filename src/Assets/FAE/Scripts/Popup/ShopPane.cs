/*
 * Runs the shop menu pane, keeping exactly one of the main, cash, premium and versus windows
 * active through ShowWindow. Init fills the three item pages from shop data by currency type and
 * hides every window. A caller can use ForceWindow to have the next StartShow open a specific
 * window instead of main, once. In-app items go through StoreManager when the device is connected,
 * while lootboxes are paid for in BuyLootbox with a timer or in-game currency via TryPaying.
 * WillShow subscribes to fuel and store events and lays out the items around the versus
 * killswitch; WillHide and WillDestroy remove those subscriptions.
 */
using System.Collections.Generic;
using Prime31;
using TapjoyUnity;
using UnityEngine;

public class ShopPane : Pane
{
    public GameObject mainWindow;
    public GameObject cashWindow;
    public GameObject premiumWindow;
    public GameObject freeGoldWindow;
    public GameObject versusWindow;
    public GameObject verticalSeparator_01;
    public GameObject verticalSeparator_02;
    
    /// <summary>
    /// Null until the first ShowWindow call; after that it is the window ShowWindow last activated.
    /// </summary>
    GameObject currentWindow;

    /// <summary>
    /// Read and cleared by StartShow, so a forced window applies to a single show.
    /// </summary>
    GameObject forcedWindow;

    bool isInMain;

    public override void Init()
    {
        base.Init();
        
        var shop = GameData.instance.shopData;
        
        cashPage.InitItems( shop.GetNormalItemsByType(CurrencyType.Cash) );
        premiumPage.InitItems( shop.GetNormalItemsByType(CurrencyType.Premium) );
        versusPage.InitItems( shop.GetNormalItemsByType(CurrencyType.Versus) );

        mainWindow.SetActive( false );
        cashWindow.SetActive( false );
        premiumWindow.SetActive( false );
        versusWindow.SetActive( false );
    }
    
    /// <summary>
    /// Any currency other than Cash or Premium falls to the versus window.
    /// </summary>
    public void ForceWindow(CurrencyType currencyType)
    {
        switch (currencyType)
        {
        case CurrencyType.Cash: 
            forcedWindow = cashWindow;
            break;
        case CurrencyType.Premium:
            forcedWindow = premiumWindow;
            break;
        default:
            forcedWindow = versusWindow;
            break;
        }
                
    }

    protected override void StartShow()
    {
        // Unity's object-to-bool test treats a null or destroyed forcedWindow as false, which
        // falls back to mainWindow.
        ShowWindow(forcedWindow ? forcedWindow : mainWindow);
        forcedWindow = null;
    }

    protected override void ShowFinished()
    {
        base.ShowFinished();

        // The counter is incremented before reporting, so the reported total includes this visit.
        ++AdditionalAnalyticsData.TotalShopVisits;
        
        var args = new Dictionary<string, object> {
            { "total_shop_entries", AdditionalAnalyticsData.TotalShopVisits }
        };
        SocialMedia.instance.ReportEvent("shop_entry", args);
    }

    /// <summary>
    /// When offline, a no-network popup is shown instead of starting the store purchase.
    /// </summary>
    public void ItemClicked(ShopItem item)
    {
        if (Device.IsConnected())
        {
            MonoSingleton<StoreManager>.Instance.PurchaseItem(item.itemId);
        }
        else
        {
            PopupManager.CreateNoNetPopup(null);
        }
    }

    ShopItem lastItem; // for ItemClickedContinue
    /// <summary>
    /// Retries ItemClicked with lastItem only if the player is now authenticated. It always
    /// unsubscribes itself and clears lastItem, so it acts at most once per subscription.
    /// </summary>
    public void ItemClickedContinue()
    {
        if (GameServices.IsPlayerAuthenticated())
            ItemClicked(lastItem);
        
        GameServices.afterSignInEvent -= ItemClickedContinue;
        lastItem = null;
    }

    /// <summary>
    /// The previous window is deactivated first, so only the new one stays visible.
    /// </summary>
    void ShowWindow(GameObject window)
    {
        if (currentWindow != null)
            currentWindow.SetActive(false);
        
        currentWindow = window;
        currentWindow.SetActive(true);
    }

    /// <summary>
    /// CanHide uses this check, so the shop can close only from the main window; PrepareToHide
    /// switches back to main.
    /// </summary>
    bool IsInMain
    {
        get { return currentWindow == mainWindow; }
    }

    #region Pane functions

    [Header("Versus killswitch spacing")]
    [SerializeField]
    Transform[] nonVersusElements; // for disabling 'gaps', [0] <-> first element
    [SerializeField]
    Transform[] versusElements; // to be disabled when killswitched
    
    [SerializeField]
    float startY;
    [SerializeField]
    float endY;
    [SerializeField]
    float noVersusEndY; // killswitched

    protected override void WillShow()
    {
        base.WillShow();
        
        Menu.PlayerInfo.InfoBar.instance.SetBackButtonActionName("escape_shop");

        PlayerData.UnlimitedFuelBoughtEvent += UnlimitedFuelPurchased;

        if (PlayerData.UnlimitedFuel)
        {
            unlimitedFuelButton.SetActive(false);
        }
        else
        {
            // The prices are refreshed now regardless. If the store is not ready yet,
            // StoreInitialized refreshes them again once it is.
            if (!MonoSingleton<StoreManager>.Instance.IsInitialized()) 
                StoreManager.Initd += StoreInitialized;

            RefreshIAPPrices();
        }

        HandleVersusKillswitch();

        lootboxPage.RefreshItems();
    }

    void HandleVersusKillswitch()
    {
        bool versus = MonoSingleton<VersusManager>.Instance.modeEnabled;

        // The list holds the non-versus elements first and then, when versus is enabled, the
        // versus ones. The active elements are spread evenly from startY to the end value. For
        // example, with startY 0, endY 10 and five elements, the step is 10/4 = 2.5, giving 0,
        // 2.5, 5, 7.5 and 10.
        var activeChildren = new List<Transform>(nonVersusElements);
        if (versus)
        {
            activeChildren.AddRange(versusElements);
        }

        foreach (var element in versusElements)
        {
            element.gameObject.SetActive(versus);
        }

        float diffY = (versus ? endY : noVersusEndY) - startY;
        for (int i = 0; i < activeChildren.Count; i++)
        {
            activeChildren[i].SetLocalPositionY(startY + diffY / (activeChildren.Count - 1) * i);
        }
    }
    
    protected override void WillHide()
    {
        base.WillHide();
        
        Menu.PlayerInfo.InfoBar.instance.SetBackButtonActionName("escape");

        PlayerData.UnlimitedFuelBoughtEvent -= UnlimitedFuelPurchased;
        
        // Removing this handler here keeps price refreshes from reaching a hidden pane.
        StoreManager.Initd -= StoreInitialized;

        Tapjoy.OnConnectSuccess -= FreeGoldAction; // in case app has been closed while Tapjoy is connecting
    }

    /// <summary>
    /// Repeats the unsubscriptions so that a destroyed pane gets no further events.
    /// </summary>
    public override void WillDestroy()
    {
        base.WillDestroy();
        
        PlayerData.UnlimitedFuelBoughtEvent -= UnlimitedFuelPurchased;
        
        // don't listen to events after object destroyed
        StoreManager.Initd -= StoreInitialized;
    }

    public override bool CanHide()
    {
        return IsInMain;
    }

    public override void PrepareToHide()
    {
        ShowWindow(mainWindow);
    }

    #endregion

    #region Button actions

    void UnlimitedFuelPurchased()
    {
        unlimitedFuelButton.SetActive(false);
    }

    public void ShowCashAction()
    {
        ShowWindow(cashWindow);
    }
    
    public void ShowPremiumAction()
    {
        ShowWindow(premiumWindow);
    }
    
    public void ShowVersusAction()
    {
        ShowWindow(versusWindow);
    }
    
    /// <summary>
    /// If Tapjoy is not connected, this starts a connection and re-enters itself on success. Once
    /// connected, it removes that handler so the offers are shown only once per connect.
    /// </summary>
    void FreeGoldAction()
    {
        if (Device.IsConnected())
        {
            if (!Tapjoy.IsConnected)
            {
                Tapjoy.Connect();
                Tapjoy.OnConnectSuccess += FreeGoldAction;
                return;
            }
            else
            {
                Tapjoy.OnConnectSuccess -= FreeGoldAction;
            }
            
            TapjoyManager.ShowOffers();
        }
        else
        {
            PopupManager.CreateNoNetPopup(null);
        }
    }

    void UnlimitedFuelAction()
    {
        if (Device.IsConnected())
        {
            MonoSingleton<StoreManager>.Instance.PurchaseItem("unlimited_fuel");
        }
        else
        {
            PopupManager.CreateNoNetPopup(null);
        }
    }

    /// <summary>
    /// A special offer charges the offer's premium price and marks the offer bought. Otherwise the
    /// cost depends on the clamped unlocked tier and the lootbox's currency type. A time-gated
    /// lootbox is granted only when its claim timer has reached zero, and it is then marked
    /// claimed. An unknown currency type returns without awarding anything.
    /// </summary>
    public void BuyLootbox(string lootboxId, bool isSpecialOffer)
    {
        LootboxManager manager = LootboxManager.Instance;
        LootboxData lootbox = manager.GetLootboxData(lootboxId);
        if (isSpecialOffer)
        {
            var offer = PromotionManager.Instance.GetActiveSpecialLootboxOffer();
            if (offer == null || !TryPaying(CurrencyType.Premium, offer.GetData().priceHard))
                return;
            PromotionManager.Instance.MarkSpecialLootboxOfferBought(offer);
        }
        else
        {
            // The cost is computed even for time-gated lootboxes, where it goes unused.
            int cost = lootbox.GetCost(RaceManager.Instance.ClampedUnlockedTier);
            switch (lootbox.reqCurrencyType)
            {
            case LootboxPurchaseCurrency.Time:
                if (manager.GetSecondsUntilLootboxClaim(lootboxId) > 0)
                    return;
                manager.MarkLootboxClaimed(lootboxId);
                break;
            case LootboxPurchaseCurrency.CurrencySoft:
                if (!TryPaying(CurrencyType.Cash, cost))
                    return;
                break;
            case LootboxPurchaseCurrency.CurrencyPremium:
                if (!TryPaying(CurrencyType.Premium, cost))
                    return;
                break;
            case LootboxPurchaseCurrency.CurrencyVersus:
                if (!TryPaying(CurrencyType.Versus, cost))
                    return;
                break;
            default:
                return;
            }
        }

        // Reached only when no payment branch returned early. The award and page refresh follow a
        // successful payment or claim.
        manager.AwardLootboxAndPlayAnimation(lootbox);
        lootboxPage.RefreshItems();
    }

    /// <summary>
    /// On failure this shows an insufficient-funds popup for that currency and returns false.
    /// </summary>
    bool TryPaying(CurrencyType currency, int amount)
    {
        if (PlayerData.TrySpendingCurrency(currency, amount))
            return true;
        PopupManager.CreateInsufficientFundsPopup(currency);
        return false;
    }
    #endregion
    #region Extra functions
    public LootboxShopPage lootboxPage;
    public ShopPage cashPage;
    public ShopPage premiumPage;
    public ShopPage versusPage;

    public GameObject unlimitedFuelButton;
    public TextMesh unlimitedFuelPriceDisplay;

    /// <summary>
    /// Hides the free gold window and both separators, then moves the unlimited fuel button to
    /// local x -8.
    /// </summary>
    public void InitForIos()
    {
        freeGoldWindow.SetActive(false);
        verticalSeparator_01.SetActive(false);
        verticalSeparator_02.SetActive(false);
        unlimitedFuelButton.transform.SetLocalPositionX(-8);
    }

    /// <summary>
    /// Prices come from StoreManager as display strings, covering the unlimited fuel item and all
    /// three pages.
    /// </summary>
    void RefreshIAPPrices()
    {
        unlimitedFuelPriceDisplay.text = MonoSingleton<StoreManager>.Instance.GetPriceStringFor("unlimited_fuel");
        cashPage.RefreshIAPPrices();
        premiumPage.RefreshIAPPrices();
        versusPage.RefreshIAPPrices();
    }

    /// <summary>
    /// Unsubscribes itself, so each subscription refreshes the prices only once.
    /// </summary>
    void StoreInitialized()
    {
        RefreshIAPPrices();
        StoreManager.Initd -= StoreInitialized;
    }
    #endregion
}
