// Stand-in for Unity IAP's listener, controller and extension interfaces and result enums.
using System;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Each enum holds only some of Unity IAP's values, and IStoreController lacks most of its
    /// methods.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { ProductUnavailable, UserCancelled, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension { }

    public interface IPurchasingModule { }
}
