/*
 * Rating prompt. Declining forwards to the rater and closes, while a low or high rating forwards
 * to the rater and then swaps to a thanks group. Escape acts according to which group is showing.
 */
using UnityEngine;
using MIVEFEN.Rater.Standard;

public class RaterWindow : Window, IEscapeBackable
{
    public GameObject mainGroup;
    public GameObject thanksGroup;

    public override void Show()
    {
        base.Show();
        mainGroup.SetActive(true);
        thanksGroup.SetActive(false);
        EscapeButtonHandler.Register(this);
        // Queues a flag on the pending first-session-end analytics event recording that this
        // prompt appeared.
        Analytics.AddPendingEvent("1st_session_end", new System.Collections.Generic.Dictionary<string, object>() { { "rater_popup", 1 } });
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    private void ShowThanks()
    {
        thanksGroup.SetActive(true);
        mainGroup.SetActive(false);
    }

    public void NoAction()
    {
        StandardRaterBase<Rater>.Instance.NoAction();
        this.Hide();
    }

    public void LowAction()
    {
        StandardRaterBase<Rater>.Instance.LowAction();
        ShowThanks();
    }

    public void HighAction()
    {
        StandardRaterBase<Rater>.Instance.HighAction();
        ShowThanks();
    }

    void ThanksAction()
    {
        this.Hide();
    }

    public void EscapeButtonAction()
    {
        // Escape on the main group counts as declining; on the thanks group it just closes.
        if (this.mainGroup.activeSelf)
        {
            this.NoAction();
        }
        else if (this.thanksGroup.activeSelf)
        {
            ThanksAction();
        }
    }
}
