// Stand-in test entry (not Unity IAP API; namespace StandIn): the only way a purchase can succeed. Tests call it; the game
// and the Player never do.
namespace StandIn
{
    public static class StoreTestHook
    {
        // The next purchase the game starts is paid: on the next frame the listener's ProcessPurchase gets the product with a
        // transaction id and a receipt that never validates. Host.Reset disarms it.
        public static void CompleteNextPurchase() { PurchasingStore.completeNext = true; }
    }
}
