/*
 * Keeps the race HUD in step with the player's simulated car. Setup binds the car, prepares the
 * nitro gauge and button, and clears the fade. Update drives the progress bar and shift button
 * each frame and reacts when nitro turns on or off. ShowResults unbinds the car, which stops
 * Update, hides the controls and opens the results window.
 */
using DG.Tweening;
using UnityEngine;

public class RaceUI : MonoBehaviour
{
    public RaceCountdown countdown;
    public RaceProgressBar progressBar;
    public RaceUIBoolButton gasPedal;
    public ShiftButton shiftButton;
    public NitroButton nitroButton;
    public RaceNitro nitroGauge;
    public SpriteRenderer fade;
    public ResultsWindow results;

    private Car playerCar;
    private FInt targetDistance;
    private bool nitroOn;

    public void Setup(CarHolder player, FInt targetDistance)
    {
        playerCar = player.simCar;
        this.targetDistance = targetDistance;
        nitroGauge.SetCar(player);
        nitroGauge.SetActive(playerCar.HasNitroInstalled);
        // With no nitro installed, the button is disabled from the start.
        if (!playerCar.HasNitroInstalled)
            nitroButton.SetDisabled();
        fade.SetSpriteAlpha(0f);
        results.Hide();
    }

    private void Update()
    {
        if (playerCar == null)
            return;

        // Progress is position divided by target distance, clamped to 0..1. For example, 20000 of
        // 40000 gives 0.5.
        progressBar.Set(Mathf.Clamp01((playerCar.position / targetDistance).ToFloat()));
        shiftButton.SetShift(playerCar.CurrentPotentialShiftType);
        // Acts only when the nitro state changes. Starting nitro disables its button, and stopping
        // nitro does not re-enable it.
        if (playerCar.NitroOn != nitroOn) {
            nitroOn = playerCar.NitroOn;
            if (nitroOn) {
                nitroGauge.NitroStarted();
                nitroButton.SetDisabled();
            } else {
                nitroGauge.NitroStopped();
            }
        }
    }

    public void Flash(float time)
    {
        // The fade jumps to fully opaque, then fades to clear over time seconds.
        fade.SetSpriteAlpha(1f);
        DOTween.To(x => fade.SetSpriteAlpha(x), 1f, 0f, time);
    }

    public void FadeOut(float time)
    {
        // Always tweens from 0, whatever the current alpha.
        DOTween.To(x => fade.SetSpriteAlpha(x), 0f, 1f, time);
    }

    public void ShowResults(Race race)
    {
        playerCar = null;
        progressBar.SetActive(false);
        gasPedal.SetActive(false);
        shiftButton.SetActive(false);
        nitroButton.SetActive(false);
        nitroGauge.SetActive(false);
        results.Show(race);
    }
}
