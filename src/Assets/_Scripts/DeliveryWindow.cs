/*
 * Shows a delivery popup in one of two states: a confirmation with the wait time and a premium
 * skip price, or a delivered notice that links to the car or upgrade. Callers pick the state with
 * SetDeliveryConfirmation or a SetDelivered method, and the picture with SetSprite, SetGameObject
 * or SetForCar. Each of these records shownItemType, which WaitAction and ShowMeAction branch on.
 * The confirmation state hides itself once the delivery time runs out, and Hide cancels that
 * pending call so a window closed by hand is not closed again later.
 */
using UnityEngine;
using System;

public class DeliveryWindow : Window, IEscapeBackable
{

    /// <summary>
    /// Set by Init and cleared in OnDestroy; it holds the last instance that called Init.
    /// </summary>
    public static DeliveryWindow instance = null;
    public GameObject confirmationGroup;
    public StringLabel descriptionDisplay;
    public TextMesh skipPriceDisplay;
    /// <summary>
    /// Stored by SetDeliveryConfirmation so that SkipAction charges the same amount
    /// skipPriceDisplay shows.
    /// </summary>
    int skipPrice;
    Action skipAction;
    public GameObject deliveredGroup;
    public SpriteRenderer pic;

    /// <summary>
    /// carId, upgradeType and upgradeLevel are filled by the SetDelivered methods and read only by
    /// ShowMeAction.
    /// </summary>
    string carId;
    UpgradeType upgradeType;
    int upgradeLevel;

    ItemType shownItemType;

    public GameObject carPic;

    /// <summary>
    /// Set only by SetForCar. WaitAction reads its tier on the Car branch, so SetForCar has to run
    /// before WaitAction whenever the shown type is Car.
    /// </summary>
    CarData carData;

    public void Init()
    {
        DeliveryWindow.instance = this;
    }

    public void SetDeliveryConfirmation(int deliverySeconds, int skipPrice, Action skipAction)
    {
        deliveredGroup.SetActive(false);
        confirmationGroup.SetActive(true);
        descriptionDisplay.RefreshWithParams(FormatHelper.FormatSeconds (deliverySeconds));
        skipPriceDisplay.text = skipPrice.ToString("n0", FormatHelper.numberFormatter);

        this.skipPrice = skipPrice;
        this.skipAction = skipAction;

        // Closes the window once the delivery time has passed; Hide cancels this pending call if
        // the window closes earlier.
        this.Reinvoke(Hide, deliverySeconds);
    }

    public void SetSprite(Sprite sprite)
    {
        pic.sprite = sprite;
        pic.gameObject.SetActive(true);
        carPic.SetActive(false);
        shownItemType = ItemType.Upgrade;
    }

    public void SetGameObject(GameObject go)
    {
        // GetComponentsInChildren also returns pic's own transform and any inactive children, so
        // the check below keeps pic itself and removes every object attached before, then the new
        // one is parented.
        var prevObjects = pic.transform.GetComponentsInChildren<Transform>(true);
        foreach (var prevObject in prevObjects)
        {
            if (prevObject != pic.transform)
                Destroy(prevObject.gameObject);
        }
        go.transform.parent = pic.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        pic.gameObject.SetActive(true);
        carPic.SetActive(false);
        shownItemType = ItemType.Upgrade;
    }

    public void SetForCar(CarData car)
    {
        pic.gameObject.SetActive(false);
        carPic.SetActive(true);
        shownItemType = ItemType.Car;
        this.carData = car;
    }

    public void SetDeliveredCar(string carId)
    {
        confirmationGroup.SetActive(false);
        deliveredGroup.SetActive(true);
        this.carId = carId;
        shownItemType = ItemType.Car;
        pic.sprite = MenuSprites.Instance.errorSprite;
    }

    public void SetDeliveredUpgrade(string carId, UpgradeType upgradeType, int upgradeLevel)
    {
        confirmationGroup.SetActive(false);
        deliveredGroup.SetActive(true);
        this.carId = carId;
        this.upgradeType = upgradeType;
        this.upgradeLevel = upgradeLevel;
        shownItemType = ItemType.Upgrade;
        pic.sprite = MenuSprites.GetUpgradeSprite(upgradeType, upgradeLevel);
    }

    public enum Mode
    {
        Delivered,
        DeliveryConfirmation
    }

    public enum ItemType
    {
        Car,
        Upgrade
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if (active)
        {
            EscapeButtonHandler.Register(this);
        }
        else
        {
            EscapeButtonHandler.Deregister(this);
        }
    }

    public override void Hide()
    {
        base.Hide();
        this.CancelInvoke(Hide);
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    public void WaitAction()
    {
        // Hides first, so any notification prompt opened below is shown after this window has
        // closed.
        Hide();
        // check if we should ask to enable notifications
        if (shownItemType == ItemType.Upgrade)
        {
            if (Notifications.CanAskForNotifs(Notifications.Place.Upgrade))
            {
                MenuControl.instance.notifPromptWindow.ShowFor(Notifications.Place.Upgrade);
                return;
            }
        }
        else if (shownItemType == ItemType.Car)
        {
            if (Notifications.CanAskForNotifs(Notifications.Place.Car))
            {
                MenuControl.instance.notifPromptWindow.ShowFor(Notifications.Place.Car);
            }
            // Analytics
            Analytics.AddPendingEvent("tier" + carData.tier + "_wait_start", new Analytics.EventParams { { "start", 1 } } );
        }
    }

    public void SkipAction()
    {
        // On success the caller's skipAction runs before the window hides. If the player lacks
        // premium currency, a funds popup is created with Hide as its callback and the window is
        // also hidden right away.
        if (PlayerData.TrySpendingCurrency(CurrencyType.Premium, skipPrice))
        {
            if (skipAction != null)
            {
                skipAction();
            }
            Hide();
        }
        else
        {
            PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium, Hide);
            Hide();
        }
    }

    public void ShowMeAction()
    {
        if (shownItemType == ItemType.Car)
        {
            // Makes the delivered car the current player car, then opens the Customize pane.
            CarManager.Instance.CurrentPlayerCarId = carId;
            MenuControl.instance.ShowPane(PaneType.Customize, true);
        }
        else
        {
            MenuControl.instance.ShowUpgrades(carId, upgradeType, upgradeLevel);
        }
        Hide();
    }

    void OnDestroy()
    {
        instance = null;
    }
}
