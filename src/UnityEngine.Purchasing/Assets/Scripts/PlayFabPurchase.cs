/*
 * Validates Google Play purchases with PlayFab. Before sending, it stores the receipt JSON,
 * signature and product ID in PlayerPrefs so ResendPurchase can retry later. Caller callbacks
 * travel with the request as a two-item custom-data array, success first and failure second, and
 * the static result handlers read them back. Both outcomes clear the stored receipt, so each
 * receipt is validated until the server answers once.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;
using MIVEFEN.LitJson;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public static class PlayFabPurchase
    {
        private static void Log(string text)
        {
            PlayFabHelper.Log(text, ScriptType.PlayFabPurchase);
        }

        /// <summary>
        /// The receipt is JSON whose Payload entry is itself JSON holding "json" and "signature". A
        /// missing key makes the Dictionary indexer throw. On other platforms nothing is sent and
        /// no callback runs.
        /// </summary>
        public static void ProcessPurchase(PurchaseEventArgs args, System.Action<ValidateGooglePlayPurchaseResult> OnSuccess, Error OnFail)
        {
            Log("ProcessPurchase");

            var receiptDictionary = JsonMapper.ToObject<System.Collections.Generic.Dictionary<string, string>>(args.purchasedProduct.receipt);
            string payloadString = receiptDictionary["Payload"];

            if (Application.platform == RuntimePlatform.Android)
            {
                var dict = JsonMapper.ToObject<System.Collections.Generic.Dictionary<string, string>>(payloadString);
                var receiptJson = dict["json"];
                var signature = dict["signature"];
                // Storing the receipt before the network call lets ResendPurchase retry it if no
                // answer arrives.
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpJson", receiptJson);
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpSig", signature);
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "id", args.purchasedProduct.definition.id);
                ValidateGooglePlayPurchase(receiptJson, signature, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// Retries with no callbacks and ignores the stored product ID; an empty stored JSON means
        /// there is nothing to resend.
        /// </summary>
        public static void ResendPurchase()
        {
            Log("ResendPurchase");

            var receiptJson = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + "gpJson", string.Empty);
            if (!string.IsNullOrEmpty(receiptJson))
            {
                System.Action<ValidateGooglePlayPurchaseResult> OnSuccess = null;
                Error OnFail = null;

                var signature = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + "gpSig", string.Empty);
                ValidateGooglePlayPurchase(receiptJson, signature, OnSuccess, OnFail);
            }
        }
        
        private static System.Action<ValidateGooglePlayPurchaseResult> ValidateGooglePlayPurchaseSuccessCallback;
        private static System.Action<PlayFabError> ValidateGooglePlayPurchaseErrorCallback;
        private static void ValidateGooglePlayPurchase(string receiptJson, string signature, System.Action<ValidateGooglePlayPurchaseResult> OnSuccess, Error OnFail)
        {
            Log("ValidateGooglePlayPurchase");

            // CheckAccess returns None when requests may proceed. Any other value is passed to
            // OnFail with an empty message, and the stored receipt is kept for a later resend.
            var hasServerAccess = PlayFabHelper.CheckAccess();
            if (hasServerAccess == ErrorType.None)
            {
                var request = new ValidateGooglePlayPurchaseRequest();
                request.ReceiptJson = receiptJson;
                request.Signature = signature;
                // The array order must match the indexes read back in the handlers: 0 for success
                // and 1 for failure.
                PlayFabClientAPI.ValidateGooglePlayPurchase(request, ValidateGooglePlayPurchaseSuccess, ValidateGooglePlayPurchaseFail, new object[] { OnSuccess, OnFail }, null);
            }
            else
            {
                if (OnFail != null)
                    OnFail(hasServerAccess, string.Empty);
            }
        }

        private static void ValidateGooglePlayPurchaseSuccess(ValidateGooglePlayPurchaseResult obj)
        {
            Log("ValidateGooglePlayPurchaseSuccess");

            // The receipt is cleared on success and on failure alike, so a rejected receipt is not
            // sent again.
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpJson", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpSig", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "id", string.Empty);

            var customData = obj.CustomData as object[];
            // Callbacks that were passed as null, as ResendPurchase does, come back as null here
            // and are skipped.
            if (customData != null && customData.Length == 2)
            {
                var successCallback = (customData[0] as System.Action<ValidateGooglePlayPurchaseResult>);
                if (successCallback != null)
                    successCallback(obj);
            }
        }

        private static void ValidateGooglePlayPurchaseFail(PlayFabError obj)
        {
            Log("ValidateGooglePlayPurchaseFail - " + obj.ErrorMessage);

            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpJson", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpSig", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "id", string.Empty);

            var customData = obj.CustomData as object[];
            if (customData != null && customData.Length == 2)
            {
                // Failures are always reported as ErrorType.PlayFab together with the server's
                // error message.
                var failCallback = (customData[1] as Error);
                if (failCallback != null)
                    failCallback(ErrorType.PlayFab, obj.ErrorMessage);
            }
        }
    }
}
