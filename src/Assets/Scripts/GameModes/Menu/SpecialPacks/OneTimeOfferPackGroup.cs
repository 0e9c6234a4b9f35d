/*
 * Fills the one-time offer panel from an offer's data. Blueprint-car offers show the car group
 * with the car tied to the blueprint. Other offers show a losing-streak title and a tier text.
 * Both kinds show the lootbox picture and the store price. currentOffer, set in SetupFor, is what
 * the price refresh and the purchase use, so SetupFor must run before either. If the store isn't
 * ready when the panel is enabled, the price is refreshed once on the store's init event.
 */
using MIVEFEN.Localization;
using UnityEngine;

public class OneTimeOfferPackGroup : MonoBehaviour {
    [SerializeField] private TMLocalizedLabel titleDisplay;
    private OneTimeOfferData currentOffer;
    [SerializeField] private TextMesh priceDisplay;
    [SerializeField] private GameObject noCarGroup;
    [SerializeField] private StarterPackCarGroup carGroup;
    [SerializeField] private StarterPackLootboxGroup lootboxGroup;
    [SerializeField] private TMProLocalizedLabel lootboxTitle;

    public void SetupFor(string packId) {
        var data = PromotionManager.Instance.GetOneTimeOfferData(packId);
        SetupFor(data);
    }

    private void SetupFor(OneTimeOfferData offerData) {
        currentOffer = offerData;
        // For blueprint offers, conditionValue is read as a blueprint id, and that blueprint's
        // carId picks the car shown.
        if (offerData.conditionType == OneTimeOfferData.Condition.BlueprintCarBuy) {
            // big title
            titleDisplay.Refresh("specialpack_blueprint_unlock_car_title");
            lootboxTitle.Refresh("specialpack_blueprint_unlock_car_desc_2");
            noCarGroup.SetActive(false);
            var blueprint = CarManager.Instance.GetBlueprintData(currentOffer.conditionValue);
            carGroup.SetCar(blueprint.carId);
            carGroup.SetActive(true);
        } else {
            // if no blueprintId is specified, offer is a generic "losing-streak" offer
            titleDisplay.Refresh("specialpack_losestreak_title");
            lootboxTitle.Refresh(GetLocalizationIdForLosingTier(offerData.tier));
            noCarGroup.SetActive(true);
            carGroup.SetActive(false);
        }
        lootboxGroup.SpawnLootboxPic(MonoSingleton<LootboxManager>.Instance.GetLootboxData(offerData.lootboxId));
        RefreshIAPPrices();
    }

    private string GetLocalizationIdForLosingTier(int tier) {
        // Tiers 1 to 5 map to suffixes a to e. Any other tier, such as 0 or 7, reuses the tier 5
        // text.
        switch (tier) {
            case 1:
                return "specialpack_losestreak_box_desc_1a";
            case 2:
                return "specialpack_losestreak_box_desc_1b";
            case 3:
                return "specialpack_losestreak_box_desc_1c";
            case 4:
                return "specialpack_losestreak_box_desc_1d";
            case 5:
                return "specialpack_losestreak_box_desc_1e";
            default:
                return "specialpack_losestreak_box_desc_1e";
        }
    }

    private void OnEnable() {
        // The panel subscribes only while the store isn't initialized yet.
        if (!MonoSingleton<StoreManager>.Instance.IsInitialized()) {
            StoreManager.Initd += StoreInitialized;
        }
    }

    private void OnDisable() {
        // Removing a handler that isn't subscribed leaves a C# event unchanged, so this runs
        // without a check.
        StoreManager.Initd -= StoreInitialized;
    }

    void StoreInitialized() {
        RefreshIAPPrices();
        // The handler removes itself after one price refresh.
        StoreManager.Initd -= StoreInitialized;
    }

    private void RefreshIAPPrices() {
        priceDisplay.text = MonoSingleton<StoreManager>.Instance.GetPriceStringFor(currentOffer.id);
    }

    public void SetActive(bool active) {
        this.gameObject.SetActive(active);
    }

    void Buy() {
        // Buys by the offer id, the same id that was used to look up the price.
        MonoSingleton<StoreManager>.Instance.PurchaseItem(currentOffer.id);
    }

    private void BuyAction() {
        Buy();
    }
}
