using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Contains methods for spawning popups.
/// </summary>
public class PopupManager : MonoBehaviour
{
    public const string NormalPopupPath = "Prefabs/Popups/Popup";
    public const string CharacterPopupPath = "Prefabs/Popups/CharacterPopup";
    public const string CharacterBigPopupPath = "Prefabs/Popups/CharacterBigPopup";

    private const string NoNetPopupPath = "Prefabs/Popups/NoNetPopup";

    public static readonly Vector3 popupPosition = new Vector3(0f, 0f, -200f);

    /// <summary>
    /// For internal use only, do not call directly.
    /// </summary>
    public static void Init()
    {
        // The guard keeps PopupClosed subscribed only once. A second subscription would pop and
        // reactivate twice per close.
        if (!initialized)
        {
            Popup.ClosedEvent += PopupClosed;

            initialized = true;
        }
    }

    private static bool initialized = false;

    /// <summary>
    /// Only the top entry is meant to be active. PopFirst lets a popup be removed from the middle
    /// of the stack.
    /// </summary>
    private static PseudoStack<Popup> stack = new PseudoStack<Popup>();

    /// <summary>
    /// Creates and displays a message/information popup.
    /// </summary>
    /// <param name="confirmAction">Action to execute when pressing the button.</param>
    /// <param name="closeAction">Action to execute when the popup closes (button press or manual close).</param>
    /// <param name="label">The popup label.</param>
    /// <param name="body">The popup body.</param>
    public static void CreateInfoPopup(Action confirmAction, Action closeAction, string label, string body)
    {
        Popup popup = GetCleanPopup();

        // closeAction is registered for any close. confirmAction runs only from the button.
        popup.Init(closeAction);

        popup.SetLabel(label);
        popup.SetBody(body);

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                confirmAction,
                true,
                "popup_ok"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for insufficient currency.
    /// </summary>
    /// <param name="currencyType">The currency type</param>
    public static void CreateInsufficientFundsPopup(CurrencyType currencyType)
    {
        CreateInsufficientFundsPopup(currencyType, null);
    }

    /// <summary>
    /// Creates and displays a popup for insufficient currency.
    /// </summary>
    /// <param name="currencyType">The currency type</param>
    public static void CreateInsufficientFundsPopup(CurrencyType currencyType, Action onGoShop)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        string labelId;
        string bodyId;
        switch (currencyType)
        {
            case CurrencyType.Cash:
                labelId = "popup_not_enough_cash_label";
                bodyId = "popup_not_enough_cash_body";
                break;

            case CurrencyType.Premium:
                labelId = "popup_not_enough_gold_label";
                bodyId = "popup_not_enough_gold_body";
                break;

            case CurrencyType.Versus:
                labelId = "popup_not_enough_vs_label";
                bodyId = "popup_not_enough_vs_body";
                break;

            // Currency types without their own text fall back to the cash wording.
            default:
                labelId = "popup_not_enough_cash_label";
                bodyId = "popup_not_enough_cash_body";
                break;
        }

        popup.SetLabel(labelId);
        popup.SetBody(bodyId);

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                () => { GoToShop(currencyType); if (onGoShop != null) { onGoShop(); } },
                true,
                "popup_go_shop"
            )
        );
    }

    /// <summary>
    /// Creates and displays a popup for insufficient gold.
    /// </summary>
    public static void CreateInsufficientGoldPopup(string bodyId, System.Action onGoShop = null)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_not_enough_gold_label");
        popup.SetBody(bodyId);

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                () => { GoToShop(CurrencyType.Premium); if (onGoShop != null) { onGoShop(); } },
                true,
                "popup_go_shop")
            );
    }

    public static void GoToShop() { MenuControl.instance.ShowShop(); }

    public static void GoToShop(CurrencyType currencyType) { MenuControl.instance.ShowShop(currencyType); }

    /// <summary>
    /// Creates and displays a popup for buying a mechanic.
    /// </summary>
    /// <param name="premiumPrice">The gold price of the mechanic.</param>
    /// <param name="races">The amount of races the mechanic helps with.</param>
    public static void CreateBuyMechanicPopup(int premiumPrice, int races, Action onBuyAction)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_pay_mech_label");

        // The arguments are ordered price then races, to match the placeholders of
        // "popup_pay_mech".
        popup.SetBody("popup_pay_mech", new string[] { GetFormattedNumber(premiumPrice), races.ToString() });
        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                onBuyAction,
                true,
                "popup_buy"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for buying an upgrade with Gold.
    /// </summary>
    /// <param name="amount">The gold price of the upgrade.</param>
    public static void CreateBuyUpgradePopup(CurrencyType currency, int amount, Action onBuyAction)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_pay_upgrade_label");
        // A zero or negative amount shows the get-upgrade text with no price.
        if (amount > 0)
        {
            string currencyTag = GetCurrencyTag(currency);
            string strFormatedNumber = GetFormattedNumber(amount);
            popup.SetBody("popup_pay_upgrade", new string[] { currencyTag, strFormatedNumber });
        }
        else
        {
            popup.SetBody("popup_get_upgrade");
        }

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                onBuyAction,
                true,
                "popup_buy"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for buying a car.
    /// </summary>
    /// <param name="amount">The amount of Gold assigned to the car.</param>
    public static void CreateBuyCarPopup(CurrencyType currency, int amount, Action onBuyAction)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_pay_car_label");

        string currencyTag = GetCurrencyTag(currency);
        string strFormatedNumber = GetFormattedNumber(amount);
        popup.SetBody("popup_pay_car", new string[] { currencyTag, strFormatedNumber });

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                onBuyAction,
                true,
                "popup_buy"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for buying a decal.
    /// </summary>
    public static void CreateBuyDecalPopup(Price price, Action onBuyAction)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_are_you_sure");

        // Only the single distinct currency of the price is shown.
        CurrencyType currency = price.GetDistinctCurrencyType();

        string currencyTag = GetCurrencyTag(currency);
        string strFormatedNumber = GetFormattedNumber(price.GetCurrency(currency));

        popup.SetBody("popup_pay_decal", new string[] { currencyTag, strFormatedNumber });

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                onBuyAction,
                true,
                "popup_buy"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for buying fuel.
    /// </summary>
    public static void CreateNoFuelPopup(Action buyAction)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_no_fuel_label");
        popup.SetBody("popup_no_fuel");

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                buyAction,
                true,
                "popup_get_fuel"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for skipping a delivery pending. 
    /// The price of this skip will be defined on the fly. 
    /// </summary>
    public static void CreateSkipDeliveryPopup(Action skipAction)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_skip_delivery_label");
        popup.SetBody("popup_skip_delivery");

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                null,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                skipAction,
                true,
                "popup_button_delivery"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for when the player can't compete in a race.
    /// It gives two optioms: Repair,spend gold or race anyway
    /// </summary>
    public static void CreateRaceImpossiblePopup(Action upgradeAction, Action raceAnywayAction)
    {
        CharacterPopup popup = GetCleanBigCharPopup();

        popup.Init(null);

        popup.SetLabel("popup_race_impossible_label");
        popup.SetBody("popup_race_impossible_body");
        popup.SetPic("mechanic");

        popup.SetButtons(
            new PopupButtonParams(
                    PopupButton.Variant.Grey,
                    null,
                    true,
                    "popup_no_thanks"
            ),
            new PopupButtonParams(
                    PopupButton.Variant.Orange,
                    raceAnywayAction,
                    true,
                    "popup_race_impossible_race_anyway"
            ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                upgradeAction,
                true,
                "popup_race_impossible_upg"
                )
            );
    }

    /// <summary>
    /// Creates a popup that prompts the user if they want to indeed race with the last
    /// fuel unit.
    /// </summary>
    public static void CreateLowFuelDailyPopup(Action cancelAction, Action confirmAction)
    {
        CharacterPopup popup = GetCleanCharPopup();
        // cancelAction serves both as the close action and as the grey button's action.
        popup.Init(cancelAction);

        popup.SetLabel("popup_race_impossible_label");
        popup.SetBody("popup_last_fuel_daily_prompt");
        popup.SetPic("mechanic");
        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Grey,
                cancelAction,
                true,
                "popup_no_thanks"
                ),
            new PopupButtonParams(
                PopupButton.Variant.Orange,
                confirmAction,
                true,
                "popup_sure"
                )
        );
    }

    /// <summary>
    /// Spawns a popup for when the VS server is inaccessible.
    /// </summary>
    /// <param name="onExit">The action to execute when the user presses the okay button.</param>
    public static void CreateNoNetPopup(System.Action onExit = null)
    {
        // This uses its own prefab instead of GetCleanPopup, but it is still pushed so the stack
        // logic hides and restores it. onExit likewise serves as both the close action and the
        // button action.
        Popup popup = CreationHelper.Spawn<Popup>(NoNetPopupPath, popupPosition);
        PushPopup(popup);
        popup.Init(onExit);

        popup.SetLabel("network_conn_error_vs");
        popup.SetBody("please_try_again_later_vs");
        
        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Green,
                onExit,
                true,
                "popup_ok"
                )
            );

    }

    /// <summary>
    /// Creates and displays a popup for a successful tank purchase.
    /// </summary>
    public static void CreateIAPTankSuccessPopup()
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_iap_label");
        popup.SetBody("popup_iap_extend");

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Green,
                null,
                true,
                "popup_ok"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for a successful currency purchase.
    /// </summary>
    /// <param name="currencyType">The type of currency purchased.</param>
    /// <param name="amount">The amount of the currency purchased.</param>
    public static void CreateIAPSuccessPopup(CurrencyType currencyType, int amount)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_iap_label");

        string currencyTag = GetCurrencyTag(currencyType);
        popup.SetBody("popup_iap", new string[] { currencyTag, GetFormattedNumber(amount) });

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Green,
                null,
                true,
                "popup_ok"
                )
            );
    }

    /// <summary>
    /// Creates and displays a popup for a successful currency purchase.
    /// </summary>
    /// <param name="reward">The reward of the purchase.</param>
    public static void CreateIAPSuccessPopup(Reward reward)
    {
        Popup popup = GetCleanPopup();

        popup.Init(null);

        popup.SetLabel("popup_iap_label");

        int currencyTypeCount = reward.GetCurrencyTypeCount();
        // Only the first three types are shown. The first two are merged into single strings, with
        // a comma after the first, so the same four-placeholder "popup_iap_both" text fits.
        if (currencyTypeCount >= 3) // got tank, cash and slicks
        {
            CurrencyType[] types = reward.GetCurrencyTypes();

            string firstType = GetCurrencyTag(types[0]) + " " + GetFormattedNumber(reward.GetCurrency(types[0])) + ",";
            string secondType = GetCurrencyTag(types[1]) + " " + GetFormattedNumber(reward.GetCurrency(types[1]));

            popup.SetBody("popup_iap_both", new string[] { firstType, secondType, 
                GetCurrencyTag(types[2]), GetFormattedNumber(reward.GetCurrency(types[2])), 
            });
        }
        else if (currencyTypeCount == 2) // got cash and something
        {
            CurrencyType[] types = reward.GetCurrencyTypes();

            popup.SetBody("popup_iap_both", new string[] { GetCurrencyTag(types[0]), GetFormattedNumber(reward.GetCurrency(types[0])),
                GetCurrencyTag(types[1]), GetFormattedNumber(reward.GetCurrency(types[1]))
            });
        }
        else // got something
        {
            // This covers zero or one currency type.
            CurrencyType type = reward.GetDistinctCurrencyType();

            string currencyTag = GetCurrencyTag(type);
            int amount = reward.GetCurrency(type);
            popup.SetBody("popup_iap", new string[] { currencyTag, GetFormattedNumber(amount) });
        }

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Green,
                null,
                true,
                "popup_ok"
                )
            );
    }

    public static void CreateNoVideoPopup()
    {
        Popup popup = GetCleanPopup();
        popup.Init(null);

        popup.HideLabel();
        popup.SetBody("no_video");

        popup.SetButtons(
            new PopupButtonParams(
                PopupButton.Variant.Green,
                null,
                true,
                "popup_ok"
                )
            );
    }


    /// <summary>
    /// Gets a pre-fitted popup that resembles PU13's PU10 popup.
    /// </summary>
    public static Popup GetCleanPopup()
    {
        // Each GetClean* method already pushes the popup, hiding the previous top. Callers must
        // not push it again.
        Popup popup = CreationHelper.Spawn<Popup>(PopupManager.GetPopupPath(PopupType.Normal), PopupManager.popupPosition);
        PushPopup(popup);
        return popup;
    }

    /// <summary>
    /// Gets a pre-fitted char popup that resembles PU14's leftside popup.
    /// </summary>
    public static CharacterPopup GetCleanCharPopup()
    {
        CharacterPopup popup = CreationHelper.Spawn<CharacterPopup>(PopupManager.GetPopupPath(PopupType.Character), PopupManager.popupPosition);
        PushPopup(popup);
        return popup;    
    }

    /// <summary>
    /// Gets a pre-fitted char popup that resembles PU13's PU10 popup.
    /// </summary>
    public static CharacterPopup GetCleanBigCharPopup()
    {
        CharacterPopup popup = CreationHelper.Spawn<CharacterPopup>(PopupManager.GetPopupPath(PopupType.CharacterBig), PopupManager.popupPosition);
        PushPopup(popup);
        return popup;
    }

    private static string GetCurrencyTag(CurrencyType currencyType)
    {
        return MenuSprites.Instance.GetCurrencyTextTag(currencyType, 0);
    }

    private static string GetFormattedNumber(int number)
    {
        return number.ToString("n0", FormatHelper.numberFormatter);
    }

    #region Stack Helpers

    /// <summary>
    /// Hides the current top unless it is this popup, then moves this popup to the top. A popup
    /// already in the stack is reactivated.
    /// </summary>
    public static void BringToTop(Popup popup)
    {
        if(stack.Count > 0)
        {
            Popup topPopup = stack.Peek();
            if(topPopup && popup == topPopup)
            {
                return;
            }
            else
            {
                topPopup.SetActive(false);
            }
        }
        if(stack.Contains(popup))
        {
            stack.PopFirst(popup);
            stack.Push(popup);
            popup.SetActive(true);
        }
        else
        {
            stack.Push(popup);
        }
    }

    private static void PruneStack()
    {
        // Destroyed Unity objects compare false. Only destroyed entries at the top are dropped;
        // ones further down stay until they surface.
        while (stack.Count > 0 && !stack.Peek()) { stack.Pop(); }
    }

    public static void PushPopup(Popup popup)
    {
        // Pruning first keeps SetActive from being called on a destroyed top entry.
        PruneStack();
        if (stack.Count > 0) { stack.Peek().SetActive(false); }
        popup.SetActive(true);
        stack.Push(popup);
    }

    public static void PopupClosed(Popup popup)
    {
        // The stack is pruned on both sides of the removal. The closed popup is removed wherever
        // it sits, and any destroyed entries it uncovers are dropped before the new top is
        // reactivated.
        PruneStack();
        if(stack.Count > 0) 
        {
            stack.PopFirst(popup);
        }
        PruneStack();
        if (stack.Count > 0) { stack.Peek().SetActive(true); }
    }

    public static bool HasActivePopups()
    {
        return stack.Count > 0;
    }

    public static void ClearAll()
    {
        // Destroy is deferred to the end of the frame. The stack is cleared at once, so pushes
        // made later in this frame start from an empty stack.
        foreach(Popup popup in stack)
        {
            Destroy(popup.gameObject);
        }
        stack.Clear();
    }

    #endregion

    private static string GetPopupPath(PopupType type)
    {
        switch (type)
        {
            case PopupType.Normal: return NormalPopupPath;
            case PopupType.Character: return CharacterPopupPath;
            case PopupType.CharacterBig: return CharacterBigPopupPath;
            // Custom has no prefab of its own and uses the normal popup.
            case PopupType.Custom: return NormalPopupPath;
            default: return NormalPopupPath;
        }
    }

    public static string GetTag()
    {
        return "[PopupManager] ";
    }
}
