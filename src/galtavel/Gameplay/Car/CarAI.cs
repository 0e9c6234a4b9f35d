/*
 * Drives a car's input each tick in the first mode that applies. In replay it applies the recorded
 * input whose frame matches car.framesPlayed. While revving it toggles the throttle to hover below
 * the launch target RPM, rechecking every 0.25 to 0.5 s. Once racing it shifts up at per-gear
 * target RPMs and fires nitro in gear 1. Car calls Init through SetupForAI, then StartedRevving,
 * RaceStarted and Tick.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CarAI
{
    [NonSerialized]
    public Car car;

    [UnityEngine.SerializeField]
    [ReadOnly]
    bool isReplaying;

    [UnityEngine.SerializeField]
    [ReadOnly]
    List<CarInputFrame> replayFrames;

    CarAIOptions options = new CarAIOptions();
    /// <summary>
    /// Per-gear shift targets, fetched once in Init, so later changes to the gear data are not
    /// picked up.
    /// </summary>
    int[] changeRPMs;
    bool revving;
    bool started;
    bool initialized;
    bool isThrottling;
    FInt revRefreshTime;
    public bool IsReplaying { get { return isReplaying; } }
    public List<CarInputFrame> ReplayFrames { get { return replayFrames; } }

    public void Init(Car car, CarAIOptions options)
    {
        // Only the first Init counts, so a later call with other options is ignored.
        if (!initialized) {
            this.car = car;

            if (options != null)
                this.options = options;

            changeRPMs = car.GetPerfectShiftRPMs();
            initialized = true;
        }
    }

    public void StartedRevving()
    {
        revving = true;
        CheckForThrottle();
    }

    public void RaceStarted()
    {
        revving = false;
        started = true;

        // Replay runs keep the RPM produced by the recorded throttle input instead of a forced
        // one.
        if (!car.IsReplaying) {
            if (options.perfectStart) {
                car.ForcePerfectStartRPM();
            } else if (options.maxRPMStart) {
                car.ForceMaxStartRPM();
            }
        }
    }

    public void SetReplay(List<CarInputFrame> inputFrames)
    {
        replayFrames = inputFrames;
        isReplaying = true;
    }

    public void ClearReplay()
    {
        replayFrames = null;
        isReplaying = false;
    }

    public void Tick(FInt deltaTime, FInt totalTime, FInt rpm)
    {
        if (isReplaying) {
            // This is a linear search on each tick. It returns null on frames where nothing
            // changed, which leaves the previous input in place.
            CarInputFrame inputFrame = replayFrames.Find(f => f.frame == car.framesPlayed);
            if (inputFrame != null)
                car.SetCurrentInput(inputFrame);

        } else if (revving) {
            car.SetThrottle(isThrottling);
            revRefreshTime -= deltaTime;
            if (revRefreshTime <= 0)
                CheckForThrottle();

        } else if (started) {
            // The first test uses the whole-number engine RPM, and the second uses the RPM passed
            // in, which may include the wheelspin wobble. A false return in top gear is ignored.
            if (car.RPM >= changeRPMs[car.GearNum]) {
                car.ShiftUp();
            } else if (rpm > car.CurrentGear.perfectMaxRPM) { // changed from perfectRPM Max to avoid shifting before a perfect change
                car.ShiftUp();
            }
            if (car.GearNum == 1 && !car.NitroOn && car.HasNitroRemaining)
                car.StartNitro();
        }
    }

    private void CheckForThrottle()
    {
        isThrottling = car.RPM < changeRPMs[0];
        // UnityEngine.Random gives each recheck a different delay from run to run.
        revRefreshTime = FInt.Create(UnityEngine.Random.Range(0.25f, 0.5f));
    }

    public CarAI Clone()
    {
        // This is a shallow copy: options, changeRPMs and replayFrames are shared, and Car.Clone
        // then repoints car.
        return (CarAI)MemberwiseClone();
    }
}

[Serializable]
public class CarAIOptions
{
    public bool maxRPMStart = false;
    /// <summary>
    /// perfectStart is checked first, so it wins when both flags are set.
    /// </summary>
    public bool perfectStart = true;
}
