/*
 * Counts a whole-second value down once per second and shows it as minutes and seconds through a
 * label. Set restarts the ticking, and SetActive(false) hides the object and stops it.
 */
using UnityEngine;

public class FuelCountdownDisplay : MonoBehaviour
{
    public TMPStringLabel display;
    private int currentSeconds;

    public void Set(int seconds, int secondsMax)
    {
        currentSeconds = seconds;
        this.ReinvokeRepeating(Tick, 1f, 1f);
        Refresh();
    }

    private void Tick()
    {
        currentSeconds--;
        // Clamps at zero, so the label stays at 0 and 0 while the repeating tick keeps running.
        if (currentSeconds <= 0)
        {
            currentSeconds = 0;
        }
        Refresh();
    }

    private void Refresh()
    {
        // For 125 seconds this gives 2 and 5. The seconds part is not zero-padded by ToString.
        int fullMinutes = currentSeconds/60;
        int fullSeconds = currentSeconds%60;
        display.RefreshWithParams(new[] { fullMinutes.ToString(), fullSeconds.ToString() });
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
        if (!active)
        {
            this.CancelInvoke(Tick);
        }
    }
}
