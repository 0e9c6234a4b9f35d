/*
 * Social promotion panel that slides in from the side instead of toggling its GameObject. Show
 * locks input and turns on the underlay. When offline it only raises a no-network popup whose OK
 * hides the panel. When online it runs the promotion and social checks and watches for connection
 * loss until Hide.
 */
using UnityEngine;

public class SocialPromotionWindow : Window, IEscapeBackable
{
    public GameObject buttonOn;
    public GameObject buttonOff;
    public BoxCollider lockCol;
	public GameObject underlay;

    /// <summary>
    /// Captured on the first SetActive call and used as the hidden resting position.
    /// </summary>
    private Vector3? initialPosition = null;
    private bool isVisible = false;

    public float width = 500f;

    public override void SetActive(bool active)
    {
        isVisible = active;

        if (!initialPosition.HasValue)
        {
            initialPosition = transform.localPosition;
        }
        if (isVisible)
        {
            // Visible means shifted left by width, e.g. resting x 0 with width 500 gives x -500.
            transform.SetLocalPositionX(initialPosition.Value.x - width);
        }
        else
        {
            transform.SetLocalPositionX(initialPosition.Value.x);
        }
    }

    public override bool IsActive()
    {
        return isVisible;
    }

    public override void Show()
    {
        base.Show();

        EscapeButtonHandler.Register(this);

        this.buttonOff.SetActive(false);
        this.buttonOn.SetActive(true);
        this.lockCol.enabled = true;

        // Offline, no network listener is added, and dismissing the popup hides the window.
        if (!Connectivity.IsInternetConnected())
        {
            CreateNoNetPopup();
        }
        else
        {
            // Removed in Hide, so a connection drop after closing raises no popup.
            Connectivity.networkStateChange += ConnectionState;

            SocialPromotion.instance.CreateRewardAlreadyOwnedPopup();
            SocialPromotion.instance.Init();
            SocialPromotion.instance.IndicatorState(false);

            SocialMedia.instance.CheckAskPopups();

			this.underlay.SetActive(true);
            SocialMedia.dailyFreeCarNotifOnce = true;
        }
    }

    public override void Hide()
    {
        base.Hide();

        EscapeButtonHandler.Deregister(this);

        this.buttonOff.SetActive(true);
        this.buttonOn.SetActive(false);
        this.lockCol.enabled = false;

		this.underlay.SetActive(false);

        // Removing a handler that was never added, as in the offline path, has no effect on a C#
        // event.
        Connectivity.networkStateChange -= ConnectionState;
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    void ConnectionState(bool state)
    {
        // Only losing the connection reacts; regaining it does nothing.
        if (!state)
        {
            CreateNoNetPopup();
        }
    }

    public void CreateNoNetPopup()
    {
        Popup pp = PopupManager.GetCleanPopup();

        pp.Init(CloseNoInternetWindow);

        pp.SetLabel("popup_no_net_label");
        pp.SetBody("popup_no_net");
        pp.SetButtons
        (
            new PopupButtonParams(PopupButton.Variant.Green, CloseNoInternetWindow, true, "popup_ok")
        );
    }

    private void CloseNoInternetWindow()
    {
        Hide();
    }
}
