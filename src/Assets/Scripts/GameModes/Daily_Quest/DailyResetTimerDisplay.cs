/*
 * Counts a reset timer down once a second from the value given to Set and shows it as formatted
 * time through a localized label. Negative input starts at 0, and at 0 the tick cancels itself.
 */
using UnityEngine;

public class DailyResetTimerDisplay : MonoBehaviour
{
    private const string LabelId = "daily_reset_timer";

    public TMPStringLabel display;

    private int secondsRemaining;

    public void Set(int seconds)
    {
        secondsRemaining = Mathf.Max(seconds, 0);
        this.ReinvokeRepeating(TickDown, 1f, 1f);
        RefreshDisplay();
    }

    private void TickDown()
    {
        if (secondsRemaining > 0)
            secondsRemaining--;
        else
            this.CancelInvoke(TickDown);
        RefreshDisplay();
    }

    private void RefreshDisplay()
    {
        display.Refresh(LabelId, FormatHelper.FormatSeconds(secondsRemaining));
    }
}
