/*
 * Turns the Unity IAP IStoreListener callbacks into C# events, so other code can subscribe to them
 * instead of implementing the interface.
 */
using System;
using UnityEngine.Purchasing;

public class StoreListener : IStoreListener
{       
    public PurchaseProcessingResult defaultPurchaseResult;

    /// <summary>
    /// Each event starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public event Action<IStoreController, IExtensionProvider> InitSuccessEvent = (c,e) => { };
    public event Action<InitializationFailureReason> InitFailureEvent = (r) => { };
    public event Action<PurchaseEventArgs> PurchaseSuccessEvent = (a) => { };
    public event Action<Product, PurchaseFailureReason> PurchaseFailureEvent = (p,r) => { };

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        InitSuccessEvent(controller, extensions);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        InitFailureEvent(error);
    }

    /// <summary>
    /// Subscribers hear about the purchase first, then the store gets whatever
    /// defaultPurchaseResult holds, whatever the handlers did.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        PurchaseSuccessEvent(e);
        return defaultPurchaseResult;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        PurchaseFailureEvent(i, p);
    }
}
