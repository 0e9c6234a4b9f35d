/*
 * Shows a seconds countdown that decreases once per second, and switches its caption between the
 * repeat and next-race texts.
 */
using UnityEngine;

public class DailyRaceCooldownDisplay : MonoBehaviour {

    public TextMesh display;
    public StringLabel label;
    private int currentSeconds;

    /// <summary>
    /// Restarts the one-second repeating tick from the given value and shows that value at once.
    /// </summary>
    public void Set(int seconds) {
        currentSeconds = seconds;
        this.ReinvokeRepeating(Tick, 1f, 1f);
        Refresh();
    }

    public void SetForRepeat() {
        label.RefreshWithId("map_repeat_race");
    }

    public void SetForNext() {
        label.RefreshWithId("map_next_race_delay");
    }

    /// <summary>
    /// Ticking stops only when the count reaches exactly zero after a decrement.
    /// </summary>
    private void Tick() {
        currentSeconds--;
        if (currentSeconds == 0) {
            this.CancelInvoke(Tick);
        }
        Refresh();
    }

    private void Refresh() {
        display.text = FormatHelper.FormatSeconds(currentSeconds);
    }

    /// <summary>
    /// Hiding also stops the tick, so the count freezes. Set must be called again to resume the
    /// countdown.
    /// </summary>
    public void SetActive(bool active) {
        gameObject.SetActive(active);
        if (!active) {
            this.CancelInvoke(Tick);
        }
    }
}
