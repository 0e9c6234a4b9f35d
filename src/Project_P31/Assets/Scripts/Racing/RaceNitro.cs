/*
 * Drives a nitro gauge for one car. SetCar scales the gauge's reachable range to the car's nitro
 * capacity. While nitro is on, Update moves the arrow and fills the bar by NitroCurrentTime's
 * share of NitroMaxTime within that range, and NitroStopped resets both to zero.
 */
using UnityEngine;

public class RaceNitro : MonoBehaviour
{
    public Transform arrow;
    public float arrowMinAngle;
    public float arrowMaxAngle;
    public float arrowSpeed = 1.0f;

    private float angleSpread;
    private Car car;
    public CircularColoredBar nitroBar;
    public ParticleSystem particles;

    private float maxProgress;
    private float maxTime = 6.0f;
    public GameObject nitroGlow;

    private float currentProgress;

    public SpriteRenderer arrowTrail;

    private void Awake()
    {
        angleSpread = arrowMaxAngle - arrowMinAngle;
        nitroGlow.SetActive(false);
    }

    public void ToggleAnim(bool enable)
    {
        if (enable)
        {
            particles.Play();
        }
        else
        {
            particles.Stop();
        }
    }

    public void NitroStarted()
    {
        nitroGlow.SetActive(true);
    }

    public void NitroStopped()
    {
        nitroGlow.SetActive(false);
        arrow.SetLocalEulerZ(arrowMinAngle);
        nitroBar.Set(0, 0);
    }

    public void SetCar(CarHolder carHolder)
    {
        car = carHolder.simCar;
        // Capacity on a 6-second scale: for example, NitroMaxTime 3 gives 0.5, which puts the
        // arrow halfway across its angle range.
        maxProgress = car.NitroMaxTime / maxTime;
        arrow.SetLocalEulerZ(arrowMinAngle + maxProgress * angleSpread);
        nitroBar.Set(0, maxProgress);
    }

    /// <summary>
    /// SetCar must run first, since car is read every frame.
    /// </summary>
    private void Update()
    {
        if (car.NitroOn)
        {
            var percentage = Mathf.Clamp01(car.NitroCurrentTime / car.NitroMaxTime);
            var progress = percentage * maxProgress;
            arrow.SetLocalEulerZ(arrowMinAngle + progress * angleSpread);
            nitroBar.Set(0, progress);
            // The trail is opaque above 0.1 progress and fades linearly below it; for example,
            // 0.05 gives alpha 0.5.
            arrowTrail.SetSpriteAlpha(progress > 0.1 ? 1 : progress / 0.1f);
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
