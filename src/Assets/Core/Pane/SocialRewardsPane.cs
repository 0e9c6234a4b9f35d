/*
 * Runs the social rewards menu pane, which shows either a Facebook-linked window set or a
 * logged-out window depending on the session. While the pane is shown it polls SocialMedia to
 * refresh the fuel and power boost counts, the donor and requester panels, and the daily
 * countdown. In the "return favor" and "return ask" lists, the ticked ReturnFavorPlayerBox
 * children are gathered into a comma-separated id list, which is handed to
 * SocialMedia.instance.CreateRequest. Polling starts in WillShow and stops in WillHide. The static
 * instance set in Awake is what the static CreateNoNetPopup relies on.
 */
using Prime31;
using UnityEngine;

public class SocialRewardsPane : Pane
{
    /// <summary>
    /// Assigned in Awake, so the most recently awoken pane wins. CreateNoNetPopup dereferences it,
    /// so it must not be called before Awake has run.
    /// </summary>
    public static SocialRewardsPane instance;

    public TextMesh fuelIndicatorDisplay;
    public TextMesh powerBoostIndicatorDisplay;
    public GameObject returnFavorWindow;
    public GameObject returnAskRequestsWindow;
    
    public GameObject playerBoxesParent;
    public GameObject playerBoxesAskParent;
    public PlayerBoxRoller playerBoxRoller;
    public PlayerBoxRoller playerBoxAskRoller;
    
    public GameObject sendWindowFb;
    public GameObject askWindowFb;
    public GameObject windowNoFb;
    public GameObject windowMechanicGifts;
    
    public GameObject returnFavourNoDonors;
    public GameObject returnFavourDonors;

    public GameObject returnAskNoRequesters;
    public GameObject returnAskRequesters;

    /// <summary>
    /// Refilled by CheckPlayerBoxes before each use, from whichever list window is currently open.
    /// </summary>
    ReturnFavorPlayerBox[] playerBoxes;
    
    public GameObject checkAllFuel;
    public GameObject checkAllPowerBoost;

    public GameObject checkAllAskFuel;
    public GameObject checkAllAskPowerBoost;

    public TextMesh timeUntilDailyEnd;
    public GameObject dailyToDo;
    public GameObject dailyCompleted;
    public TextMesh dailyRewardLabel;

    public SpritableTextMeshPro returnFavorWindowHeader;
    public SpritableTextMeshPro returnAskWindowHeader;
    
    /// <summary>
    /// Set only by opening or closing the ask window. The check-all toggles read it to decide
    /// whether to clear the other reward's check-all in the favor window.
    /// </summary>
    private bool isReturnAsk = false;

    #region General functions
    void BackAction()
    {
        MenuControl.instance.GoBack();
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a login while the pane is enabled swaps
        // straight to the logged-in windows.
        FBEventListener.sessionOpened += FbLoginSuccess;
        InitDaily();
    }

    void OnDisable()
    {
        FBEventListener.sessionOpened -= FbLoginSuccess;
    }

    void FbLoginSuccess()
    {
        windowNoFb.SetActive(false);
        sendWindowFb.SetActive(true);
        askWindowFb.SetActive(true);
        windowMechanicGifts.SetActive(true);
    }

    void FbNotLogged()
    {
        windowNoFb.SetActive(true);
        sendWindowFb.SetActive(false);
        askWindowFb.SetActive(false);
        windowMechanicGifts.SetActive(false);
    }

    void CheckFbStatus()
    {
        if (FacebookCombo.isSessionValid())
        {
            FbLoginSuccess();
        }
        else
        {
            FbNotLogged();
        }
    }

    void InitDaily()
    {
        string amount = SocialMedia.instance.GetDailyCashAmount().ToString();
        dailyRewardLabel.text = amount;

        string topMessage = StringManager.Get("mb_rc_tagline_blw");

        returnFavorWindowHeader.SetText(topMessage + " " + amount);
        returnAskWindowHeader.SetText(topMessage + " " + amount);
        
        // Only a saved value of 1 switches to the completed view. A missing key reads as 0 and
        // leaves the daily objects as they are; it does not reactivate them.
        int savedDailyState = PlayerPrefs.GetInt("DAILY_STATE", 0);

        if (savedDailyState == 1)
        {
            DailyCompleted();
        }
    }

    protected override void WillShow()
    {
        base.WillShow();
        CheckFbStatus();

        // When offline, this returns before subscribing to network changes and before any polling
        // starts, so the counters and timer are not refreshed. WillHide's unsubscribe and
        // CancelInvoke calls are harmless in that case.
        if (!Connectivity.IsInternetConnected())
        {
            CreateNoNetPopup();
            return;
        }
        
        Connectivity.networkStateChange += ConnectionState;

        // The methods are invoked by string name, so renaming any of them silently stops its
        // polling; the same names appear in WillHide's CancelInvoke calls. Each runs immediately
        // and then every 5 seconds, or every 1 second for the timer and daily init.
        InvokeRepeating("RefreshFuelStatus", 0.0f, 5.0f);
        InvokeRepeating("RefreshPowerBoostStatus", 0.0f, 5.0f);
        InvokeRepeating("RefreshDonorsCount", 0.0f, 5.0f);
        InvokeRepeating("RefreshRequestersCount", 0.0f, 5.0f);
        InvokeRepeating("SetDailyTimer", 0.0f, 1.0f);
        InvokeRepeating("InitDailyPane", 0.0f, 1.0f);
        SocialMedia.dailyNotifCenterNotifOnce = true;
    }

    protected override void WillHide()
    {
        base.WillHide();

        Connectivity.networkStateChange -= ConnectionState;
        
        CancelInvoke("RefreshFuelStatus");
        CancelInvoke("RefreshPowerBoostStatus");
        CancelInvoke("RefreshDonorsCount");
        CancelInvoke("RefreshRequestersCount");
        CancelInvoke("SetDailyTimer");
        CancelInvoke("InitDailyPane");
        
    }

    /// <summary>
    /// The pane refuses to hide while either list window is open. PrepareToHide closes those
    /// windows so a later hide can succeed.
    /// </summary>
    public override bool CanHide()
    {
        return !returnFavorWindow.activeSelf && !returnAskRequestsWindow.activeSelf;
    }

    public override void PrepareToHide()
    {
        if (returnFavorWindow.activeSelf)
            returnFavorWindow.SetActive( false );
        if (returnAskRequestsWindow.activeSelf)
            returnAskRequestsWindow.SetActive(false);
    }

    void ConnectionState(bool state)
    {
        if (!state)
        {
            CreateNoNetPopup();
        }
    }

    /// <summary>
    /// Static, but it routes both the popup's close callback and its OK button through
    /// instance.CloseNoInternetWindow. That closes both list windows and navigates back.
    /// </summary>
    public static void CreateNoNetPopup()
    {
        var popup = PopupManager.GetCleanPopup();
        popup.Init(instance.CloseNoInternetWindow);
        popup.SetLabel("popup_no_net_label");
        popup.SetBody("popup_no_net");
        popup.SetButtons( new PopupButtonParams( PopupButton.Variant.Green, instance.CloseNoInternetWindow, true, "popup_ok") );
    }

    void CloseNoInternetWindow()
    {
        returnFavorWindow.SetActive(false);
        returnAskRequestsWindow.SetActive(false);
        MenuControl.instance.GoBack();
    }

    /// <summary>
    /// Uses the ask parent when the ask window is active and the favor parent otherwise.
    /// GetComponentsInChildren with no flag returns only boxes on active objects.
    /// </summary>
    void CheckPlayerBoxes()
    {
        if (!returnAskRequestsWindow.activeSelf)
        {
            playerBoxes = playerBoxesParent.GetComponentsInChildren<ReturnFavorPlayerBox>();
        }
        else
        {
            playerBoxes = playerBoxesAskParent.GetComponentsInChildren<ReturnFavorPlayerBox>();
        }
    }

    /// <summary>
    /// A box qualifies when its fuel checkbox is shown and its "sent" text is hidden. For ticked
    /// boxes with ids 11 and 12, the list builds as "11,12," and the trailing comma is then cut,
    /// giving "11,12".
    /// </summary>
    public void SendFuel()
    {
        CheckPlayerBoxes();
        if (playerBoxes != null && playerBoxes.Length > 0)
        {
            string idList = string.Empty;
            int idLength = 0;
            for (int i=0; i < playerBoxes.Length; i++)
            {
                if (playerBoxes[i].sendFuelCheckbox.activeSelf && !playerBoxes[i].fuelSentTxt.activeSelf)
                {
                    idList = idList + playerBoxes[i].playerId + ",";
                    idLength++;
                }
            }
            
            if (!string.IsNullOrEmpty(idList) && idLength > 0)
            {
                idList = idList.Substring(0, idList.Length - 1);
                // This static flag tells the boxes which reward the pending request is for;
                // SendPowerBoost sets it to false.
                ReturnFavorPlayerBox.isSendingfuel = true;
                SocialMedia.instance.CreateRequest(SocialMedia.RequestType.Send, SocialMedia.RewardType.Fuel, false, idList);
            }
        }
    }

    public void SendPowerBoost()
    {
        CheckPlayerBoxes();
        if (playerBoxes != null && playerBoxes.Length > 0)
        {
            string idList = string.Empty;
            int idLength = 0;
            for (int i=0; i < playerBoxes.Length; i++)
            {
                // Mirrors SendFuel, but uses the power boost checkbox and the power boost "sent"
                // text.
                if (playerBoxes[i].sendPowerBoostCheckbox.activeSelf && !playerBoxes[i].powerBoostSentTxt.activeSelf)
                {
                    idList = idList + playerBoxes[i].playerId + ",";
                    idLength++;
                }
            }
            
            if (!string.IsNullOrEmpty(idList) && idLength > 0)
            {
                idList = idList.Substring(0, idList.Length - 1);
                ReturnFavorPlayerBox.isSendingfuel = false;
                SocialMedia.instance.CreateRequest(SocialMedia.RequestType.Send, SocialMedia.RewardType.PowerBoost, false, idList);
            }
        }
    }

    /// <summary>
    /// These variants pass no id list, unlike SendFuel and SendPowerBoost.
    /// </summary>
    public void SendFuelSimple()
    {
        SocialMedia.instance.CreateRequest(SocialMedia.RequestType.Send, SocialMedia.RewardType.Fuel, false);
    }

    public void SendPowerBoostSimple()
    {
        SocialMedia.instance.CreateRequest(SocialMedia.RequestType.Send, SocialMedia.RewardType.PowerBoost, false);
    }

    public void AskFuel()
    {
        SocialMedia.instance.CreateRequest(SocialMedia.RequestType.AskFor, SocialMedia.RewardType.Fuel, false);
    }

    public void AskPowerBoost()
    {
        SocialMedia.instance.CreateRequest(SocialMedia.RequestType.AskFor, SocialMedia.RewardType.PowerBoost, false);
    }

    public void RefreshFuelStatus()
    {
        fuelIndicatorDisplay.text = SocialMedia.instance.GetFuelCount();
    }

    public void RefreshPowerBoostStatus()
    {
        powerBoostIndicatorDisplay.text = SocialMedia.instance.GetPowerBoostsCount();
    }

    /// <summary>
    /// This acts only when the stored count is above zero. It adds one fuel to the player, consumes
    /// one via SocialMedia, and refreshes the label at once rather than waiting for the 5-second
    /// poll.
    /// </summary>
    public void UseFuel()
    {
        if (SocialMedia.instance.GetFuelCountInt() > 0)
        {
            PlayerData.AddFuel(1);
            SocialMedia.instance.UseFuel(true);
            RefreshFuelStatus();
        }
    }

    public void UsePowerBoost()
    {
        if (SocialMedia.instance.GetPowerBoostsCountInt() > 0)
        {
            // A power boost is spent as one extra mechanic race; the value is cast to int before
            // adding 1.
            PlayerData.SetMechanicRaces((int)PlayerData.MechanicRaces + 1);
            SocialMedia.instance.UsePowerBoost(true);
            RefreshPowerBoostStatus();
            Refresh();
        }
    }

    /// <summary>
    /// The window is activated before InitReturnData fills playerBoxesParent. The false flag
    /// selects favor data, while the ask variant passes true.
    /// </summary>
    public void ReturnFavorAction()
    {
        returnFavorWindow.SetActive(true);
        SocialMedia.instance.InitReturnData(playerBoxesParent, playerBoxRoller, false);
    }

    void CloseReturnFavorAction()
    {
        returnFavorWindow.SetActive(false);
        checkAllFuel.SetActive(false);
        checkAllPowerBoost.SetActive(false);
    }

    void ReturnAskRequestsAction()
    {
        isReturnAsk = true;
        returnAskRequestsWindow.SetActive(true);
        SocialMedia.instance.InitReturnData(playerBoxesAskParent, playerBoxAskRoller, true);
    }

    void CloseReturnAskRequestsAction()
    {
        isReturnAsk = false;
        returnAskRequestsWindow.SetActive(false);
        checkAllAskFuel.SetActive(false);
        checkAllAskPowerBoost.SetActive(false);
    }

    public void LoginToFb()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupManager.CreateNoNetPopup(null);
            return;
        }
        string[] readPermissions = new string[] { "email" };
        FacebookCombo.loginWithReadPermissions(readPermissions);
    }

    void RefreshDonorsCount()
    {
        int donors = SocialMedia.instance.GetDonorsCount();
        if (donors > 0)
        {
            returnFavourDonors.SetActive(true);
            returnFavourNoDonors.SetActive(false);
        }
        else
        {
            returnFavourDonors.SetActive(false);
            returnFavourNoDonors.SetActive(true);
        }
    }

    void RefreshRequestersCount()
    {
        int requesters = SocialMedia.instance.GetRequestersCount();
        if (requesters > 0)
        {
            returnAskRequesters.SetActive(true);
            returnAskNoRequesters.SetActive(false);
        }
        else
        {
            returnAskRequesters.SetActive(false);
            returnAskNoRequesters.SetActive(true);
        }
    }

    /// <summary>
    /// This can only turn a check-all indicator on, never off. With no boxes the loop never runs,
    /// so the indicator is switched on.
    /// </summary>
    public void CheckIfAllCheckboxes(bool isFuel)
    {
        CheckPlayerBoxes();
        bool allCheckboxesChecked = true;
        if (isFuel)
        {
            for (int i = 0; i < playerBoxes.Length; i++)
            {
                if (!playerBoxes[i].sendFuelCheckbox.activeSelf)
                {
                    allCheckboxesChecked = false;
                    break;
                }
            }

            if (allCheckboxesChecked)
            {
                (returnAskRequestsWindow.activeSelf ? checkAllAskFuel : checkAllFuel).SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < playerBoxes.Length; i++)
            {
                if (!playerBoxes[i].sendPowerBoostCheckbox.activeSelf)
                {
                    allCheckboxesChecked = false;
                    break;
                }
            }

            if (allCheckboxesChecked)
            {
                (returnAskRequestsWindow.activeSelf ? checkAllAskPowerBoost : checkAllPowerBoost).SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each box is forced to the opposite of the current check-all state, and then the indicator is
    /// flipped. For example, with the indicator off, every box becomes checked and the indicator
    /// turns on. Only in the favor window is the power boost check-all also cleared.
    /// </summary>
    void CheckAllFuelToSend()
    {
        CheckPlayerBoxes();
        GameObject scopeGo = checkAllFuel;
        if (returnAskRequestsWindow.activeSelf)
        {
            scopeGo = checkAllAskFuel;
        }
        for (int i = 0; i < playerBoxes.Length; i++)
        {
            playerBoxes[i].ForceFuelCheck(!scopeGo.activeSelf);
        }
        scopeGo.SetActive(!scopeGo.activeSelf);
        if (!isReturnAsk)
            checkAllPowerBoost.SetActive(false);
    }

    /// <summary>
    /// Same toggle as CheckAllFuelToSend, applied to power boost; in the favor window it clears the
    /// fuel check-all.
    /// </summary>
    void CheckAllPowerBoostToSend()
    {
        CheckPlayerBoxes();
        GameObject scopeGo = checkAllPowerBoost;
        if (returnAskRequestsWindow.activeSelf)
        {
            scopeGo = checkAllAskPowerBoost;
        }
        for (int i = 0; i < playerBoxes.Length; i++)
        {
            playerBoxes[i].ForcePowerBoostCheck(!scopeGo.activeSelf);
        }
        scopeGo.SetActive(!scopeGo.activeSelf);
        if (!isReturnAsk)
            checkAllFuel.SetActive(false);
    }

    /// <summary>
    /// Only t.Hours is shown, so whole days are dropped. For example, 90000 seconds (25 hours)
    /// displays as 01:00:00.
    /// </summary>
    void SetDailyTimer()
    {
        int toSeconds = SocialMedia.SecondsUntilDayEnd;
        System.TimeSpan t = System.TimeSpan.FromSeconds(toSeconds);

        string timer = string.Format("{0:D2}:{1:D2}:{2:D2}",
            t.Hours,
            t.Minutes,
            t.Seconds);

        timeUntilDailyEnd.text = timer;
    }

    /// <summary>
    /// Calls SocialMedia's InitDaily once a second; this is not the pane's own InitDaily.
    /// </summary>
    void InitDailyPane()
    {
        SocialMedia.instance.InitDaily();
    }

    /// <summary>
    /// DailyCompleted and DailyReactivate are mirror toggles of the to-do and completed objects.
    /// </summary>
    public void DailyCompleted()
    {
        dailyToDo.SetActive(false);
        dailyCompleted.SetActive(true);
    }

    public void DailyReactivate()
    {
        dailyToDo.SetActive(true);
        dailyCompleted.SetActive(false);
    }
    #endregion
}
