/*
 * Runs a popup pane that offers a boss car as an in-app purchase after a tier is beaten.
 * SetForBeatenTier looks up the shop item for the tier and, when there is one, shows its car in
 * the shared special showcase and fills in the tier and rating displays. While the pane is shown
 * it listens for purchases and, if the store is not ready yet, for store initialization so it can
 * refresh the price. Leaving needs canExit, which a purchase sets and which confirming the exit
 * popup from PrepareToHide also sets. Hiding clears the showcase, marks the offer as shown and
 * unsubscribes.
 */
using System;
using UnityEngine;

public class BossCarPane : Pane
{
    public SpriteRenderer tierPic;

    public StringLabel tierDisplay;

    public TextMesh overallDisplay;

    public TextMesh priceDisplay;

    private string carId;

    private string iapId;

    private float referencePrice;

    private bool canExit;

    private CarShowcase Showcase
    {
        get
        {
            return MenuControl.instance.specialShowcase;
        }
    }

    public void SetForBeatenTier(int tier)
    {
        ShopData.BossCarShopItem bossCar = GameData.instance.shopData.GetBossCar(tier);
        // With no item for the tier, nothing changes, and iapId and carId keep any earlier values.
        if (bossCar != null)
        {
            this.iapId = bossCar.id;
            this.Setup(bossCar.carId);
        }
    }

    private void Setup(string carId)
    {
        this.Showcase.SetForDealer();
        this.Showcase.SetActive(base.name, true);
        this.Showcase.ShowCar(carId, 0, "1");
        this.Showcase.SetCurrentCarDecalToDefault();
        this.Showcase.SetCurrentCarDecalColor(Color.white);
        this.carId = carId;
        CarData car = CarManager.Instance.GetCar(carId);
        this.tierPic.sprite = MenuSprites.GetTierSprite(car.tier);
        this.tierDisplay.RefreshWithParams(new string[]
        {
            car.tier.ToString()
        });
        // Shows the rating as if all seven upgrade values were at 5.
        this.overallDisplay.text = car.GetUpgradedRating(new UpgradeVals(5, 5, 5, 5, 5, 5, 5)).ToString();
    }

    protected override void WillShow()
    {
        base.WillShow();
        // Subscribed on each show and removed in WillHide. WillDestroy removes it too, in case the
        // pane is destroyed while shown.
        StoreManager.ItemPurchasedEvent += new Action<string, int>(this.PurchaseSucceeded);
        if (!MonoSingleton<StoreManager>.Instance.IsInitialized())
        {
            // The price may not be available before the store initializes, so StoreInitialized
            // refreshes it again.
            StoreManager.Initd += new Action(this.StoreInitialized);
        }
        this.RefreshIAPPrices();
    }

    protected override void WillHide()
    {
        base.WillHide();
        this.Showcase.ClearModel();
        this.Showcase.SetActive(base.name, false);
        PromotionManager.Instance.MarkBossCarShown();
        StoreManager.Initd -= new Action(this.StoreInitialized);
        StoreManager.ItemPurchasedEvent -= new Action<string, int>(this.PurchaseSucceeded);
    }

    /// <summary>
    /// Hiding stays blocked until ConfirmExit or PurchaseSucceeded sets canExit. Nothing here
    /// resets it, so once set it stays set.
    /// </summary>
    public override bool CanHide()
    {
        return base.CanHide() && this.canExit;
    }

    public override void PrepareToHide()
    {
        CharacterPopup cleanCharPopup = PopupManager.GetCleanCharPopup();
        cleanCharPopup.Init((Action)null);
        cleanCharPopup.SetPic("seller");
        cleanCharPopup.SetLabel("popup_boss_hello_label", new string[0]);
        cleanCharPopup.SetBody("popup_one_time", new string[0]);
        // Only the grey yes button runs ConfirmExit. The no button has no action, so the pane
        // stays open.
        cleanCharPopup.SetButtons(new PopupButtonParams[]
        {
            new PopupButtonParams(PopupButton.Variant.Grey, new Action(this.ConfirmExit), true, "popup_yes"),
            new PopupButtonParams(PopupButton.Variant.Orange, null, true, "popup_no")
        });
    }

    private void ConfirmExit()
    {
        this.canExit = true;
        // canExit is set before GoBack so that the hide check then passes.
        MenuControl.instance.GoBack();
    }

    private void RefreshIAPPrices()
    {
        this.priceDisplay.text = MonoSingleton<StoreManager>.Instance.GetPriceStringFor(this.iapId);
    }

    private void PurchaseSucceeded(string itemId, int val)
    {
        // Runs for any purchase event while the pane is shown, because itemId is not compared with
        // iapId. It makes the boss car current and opens the garage.
        this.canExit = true;
        CarManager.Instance.CurrentPlayerCarId = this.carId;
        MenuControl.instance.ShowPane(PaneType.Garage, false);
    }

    private void PurchaseAction()
    {
        // When offline, the no-network popup is shown instead of starting a purchase.
        if (Device.IsConnected())
        {
            MonoSingleton<StoreManager>.Instance.PurchaseItem(this.iapId);
        }
        else
        {
            PopupManager.CreateNoNetPopup(null);
        }
    }

    private void CloseAction()
    {
        MenuControl.instance.GoBack();
    }

    private void StoreInitialized()
    {
        this.RefreshIAPPrices();
        // Removes itself after the first initialization, so it runs only once per subscription.
        StoreManager.Initd -= new Action(this.StoreInitialized);
    }

    public override void WillDestroy()
    {
        base.WillDestroy();
        StoreManager.Initd -= new Action(this.StoreInitialized);
        StoreManager.ItemPurchasedEvent -= new Action<string, int>(this.PurchaseSucceeded);
    }
}
