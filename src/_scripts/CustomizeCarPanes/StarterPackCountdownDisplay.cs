/*
 * Counts a time span down once per second and shows it as formatted text, never going below zero.
 * On resume from an application pause, it reloads the remaining time from PromotionManager unless
 * pause events are suppressed.
 */
using UnityEngine;

public class StarterPackCountdownDisplay : MonoBehaviour
{
    public TextMesh display;
    private int currentSeconds;

    public void Set(int seconds)
    {
        currentSeconds = seconds;

        // Negative input is shown as 0.
        if (currentSeconds <= 0)
        {
            currentSeconds = 0;
        }

        this.ReinvokeRepeating(Tick, 1f, 1f);

        Refresh();
    }

    public void RefreshTime()
    {
        Set(PromotionManager.Instance.SecondsUntilCurrentPackEnd);
    }

    private void Tick()
    {
        currentSeconds--;

        // Ticking continues at zero, but the value stays at 0.
        if (currentSeconds <= 0)
        {
            currentSeconds = 0;
        }

        Refresh();
    }

    private void Refresh()
    {
        display.text = FormatHelper.FormatSeconds(currentSeconds);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);

        if (!active)
        {
            // Hiding the display stops the ticks; Set or RefreshTime starts them again.
            this.CancelInvoke(Tick);
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (Global.PauseEventSuppressed())
        {
            return;
        }

        // Only a resume triggers a reload, which corrects the count from the current pack's end
        // time.
        if (!pause)
        {
            RefreshTime();
        }
    }
}
