/*
 * Asks the player whether to allow notifications for a place that ShowFor remembers; either button
 * records the choice for that place and reports it to analytics before hiding.
 */
using UnityEngine;
using P31RestKit;

public class NotificationsPromptWindow : Window, IEscapeBackable
{
    Notifications.Place currentPlace;

    public void ShowFor(Notifications.Place place)
    {
        currentPlace = place;
        Show();
    }

    /// <summary>
    /// Allow and Close both go through here, so the place is marked as asked whichever button is
    /// pressed.
    /// </summary>
    void ReportDecision(bool allowed)
    {
        Notifications.Instance.MarkAskedForNotifs(currentPlace, allowed);
        Analytics.ReportEvent("notification_popup", new Analytics.EventParams { { "screen", currentPlace.ToString() }, { "have_allowed", allowed } });
    }

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    void AllowAction()
    {
        ReportDecision(true);
        Hide();
    }

    void CloseAction()
    {
        ReportDecision(false);
        Hide();
    }

    public void EscapeButtonAction()
    {
        // can't close it with escape, need to give a choice
    }
}
