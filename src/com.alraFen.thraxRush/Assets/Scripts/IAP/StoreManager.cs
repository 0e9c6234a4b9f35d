/*
 * A singleton that registers every IAP listed in GameData with Unity IAP and grants rewards when a
 * purchase completes. Init attaches the listener's events and then calls
 * UnityPurchasing.Initialize. The controller is stored only when the init event arrives, so
 * prices, purchases and restores do nothing useful before then. A completed purchase is matched by
 * product id against the fuel constants, boss cars, currency packs and one-time offers, and is
 * then reported through ItemPurchasedEvent.
 */
using System;
using UnityEngine.Purchasing;

public class StoreManager : MonoSingleton<StoreManager>
{
    public const string FuelTankId = "ext_fuel";
    public const string UnlimitedFuelId = "unlimited_fuel";

    /// <summary>
    /// Raised from StoreInitialized after the controller is stored; a handler attached afterwards
    /// is not called for that earlier initialization.
    /// </summary>
    public static event Action Initd;
    /// <summary>
    /// Carries the product id and a count, which this class always passes as 1.
    /// </summary>
    public static event Action<string, int> ItemPurchasedEvent;

    private readonly StoreListener listener = new StoreListener { defaultPurchaseResult = PurchaseProcessingResult.Complete };
    private IStoreController controller;
    private IExtensionProvider extensions;

    protected override void Init()
    {
        base.Init();
        SetParent(PersistentAnchor.Get());
        // The handlers are attached before Initialize, so callbacks raised during initialization
        // are not missed.
        listener.InitSuccessEvent += StoreInitialized;
        listener.PurchaseSuccessEvent += PurchaseCompleted;
        listener.PurchaseFailureEvent += PurchaseFailed;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (IAPData iap in GameData.instance.iaps)
            builder.AddProduct(iap.id, iap.consumable ? ProductType.Consumable : ProductType.NonConsumable);
        UnityPurchasing.Initialize(listener, builder);
    }

    public static void Load()
    {
        Create();
    }

    public bool IsInitialized()
    {
        // controller is assigned only in StoreInitialized, so this stays false until Unity IAP
        // reports a successful initialization.
        return controller != null;
    }

    public string GetPriceStringFor(string productId)
    {
        // Before initialization, or for an id the catalog does not hold (WithID gives null), the
        // price is an empty string rather than null.
        Product product = IsInitialized() ? controller.products.WithID(productId) : null;
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    public void PurchaseItem(string productId)
    {
        // Before initialization the request is dropped silently, and no popup or event follows.
        if (IsInitialized())
            controller.InitiatePurchase(productId);
    }

    public void RestorePurchases()
    {
        if (IsInitialized())
            extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => { });
    }

    private void StoreInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        if (Initd != null)
            Initd();
    }

    private void PurchaseCompleted(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        // The two fuel ids are fixed constants. Any other id is checked in turn against boss cars,
        // shop items and one-time offers, and every match is granted, so an id found in both the
        // shop items and the offers grants the pack and the offer.
        switch (id) {
            case FuelTankId:
                PlayerData.ExtendFuelTank();
                break;
            case UnlimitedFuelId:
                PlayerData.SetUnlimitedFuel();
                break;
            default:
                ShopData.BossCarShopItem bossCar = Array.Find(GameData.instance.shopData.bossCars, b => b.id == id);
                if (bossCar != null)
                    CarManager.Instance.BuyCar(bossCar.carId, true);
                ShopData.Item pack = GameData.instance.shopData.GetItem(id);
                if (pack != null)
                    GiveCurrencyPack(pack);
                OneTimeOfferData offer = PromotionManager.Instance.GetOneTimeOfferData(id);
                if (offer != null)
                    GiveOneTimeOffer(offer);
                break;
        }
        // Raised for every completed purchase, including one whose id matched no reward.
        if (ItemPurchasedEvent != null)
            ItemPurchasedEvent(id, 1);
    }

    private void PurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // A user cancellation shows nothing; every other failure reason shows the same generic
        // popup.
        if (reason != PurchaseFailureReason.UserCancelled)
            PopupManager.CreateInfoPopup(null, null, "popup_purchase_failed_label", "popup_purchase_failed_body");
    }

    private static void GiveCurrencyPack(ShopData.Item pack)
    {
        // The pack's base amount plus its free bonus, both in the pack's own currency; for
        // example, 500 base and 100 free grant 600, and the popup shows 600.
        int amount = pack.amount.GetCurrency(pack.type) + pack.freeAmount.GetCurrency(pack.type);
        PlayerData.AddCurrency(pack.type, amount);
        PopupManager.CreateIAPSuccessPopup(pack.type, amount);
    }

    private static void GiveOneTimeOffer(OneTimeOfferData offer)
    {
        // Each currency in the extra reward is added separately, and a lootbox, if the offer has
        // one, is awarded after the currencies.
        if (offer.HasOtherReward()) {
            foreach (CurrencyType currency in offer.otherReward.GetCurrencyTypes())
                PlayerData.AddCurrency(currency, offer.otherReward.GetCurrency(currency));
        }
        if (offer.HasLootbox())
            LootboxManager.Instance.AwardLootboxAndPlayAnimation(offer.lootboxId);
    }
}
