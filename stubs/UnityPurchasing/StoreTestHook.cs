// Test entry (namespace StandIn, not Unity IAP): the only way a purchase can succeed.
namespace StandIn
{
    public static class StoreTestHook
    {
        public static void CompleteNextPurchase() { PurchasingStore.completeNext = true; }
    }
}
