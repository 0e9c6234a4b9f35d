/*
 * Runs one race scene through intro, countdown, racing and finished phases. Start builds a
 * fixed-step simulation from Race.current, with the player as car 0 and an optional opponent as
 * car 1, binds the car holders and UI, and starts the intro cameras. IntroCamerasFinished begins
 * the countdown and the simulation. Update feeds throttle while revving, ticks the simulation from
 * accumulated frame time, and detects the player's finish and the race end. Finish records
 * results, pays rewards and shows results. ContinueAction then loads the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RaceControl : MonoBehaviour
{
    public const string MenuScene = "Menu";

    /// <summary>
    /// Raised once, when the player's car finishes, which can be before the whole race ends.
    /// </summary>
    public static event Action WillEndEvent;
    /// <summary>
    /// Carries true on pause and false on resume.
    /// </summary>
    public static event Action<bool> PausedEvent;
    public static event Action<int, Car.ShiftType> PlayerGearShiftedEvent;

    public RaceUI ui;
    public CarHolder[] cars;   // the player's, then the opponent's

    private enum Phase
    {
        Intro,
        Countdown,
        Racing,
        Finished
    }

    private Race race;
    private readonly SimRace simRace = new SimRace();
    private RaceCameraControl cameraControl;
    private Phase phase;
    /// <summary>
    /// Frame time not yet used by a simulation tick. Leftover fractions of a step carry over to the
    /// next frame.
    /// </summary>
    private FInt untickedTime;
    private bool paused;
    /// <summary>
    /// Set by the throttle actions and combined with the UI gas pedal while revving.
    /// </summary>
    private bool throttleHeld;
    /// <summary>
    /// Makes the player-finish handling run only once.
    /// </summary>
    private bool playerFinished;

    private Car PlayerCar
    {
        get { return simRace.cars[0]; }
    }

    private bool HasOpponent
    {
        get { return race.opponent != null; }
    }

    private void Start()
    {
        race = Race.current;

        if (HasOpponent) {
            simRace.SetupCars(new CarEngineParams[] { race.playerCarParams.GetEngineParams(), race.opponent.GetEngineParams() });
            // Car 1 is set up for AI control, and it replays recorded inputs when the opponent
            // uses a replay.
            simRace.cars[1].SetupForAI();
            if (race.opponent.useReplay)
                simRace.cars[1].SetReplayMode(new List<CarInputFrame>(race.opponent.replayInputFrames));
        } else {
            simRace.SetupCars(new CarEngineParams[] { race.playerCarParams.GetEngineParams() });
        }
        // A half-distance race uses the half-mile length. Any other distance uses the quarter
        // mile.
        simRace.SetTargetDistanceInCentimeters(race.raceData.distance == RaceDistance.Half ? GameUtils.HalfMileInCentimeters : GameUtils.QuarterMileInCentimeters);
        PlayerCar.GearShiftStartEvent += PlayerGearShifted;

        cars[0].Setup(PlayerCar, race.playerCarParams);
        if (HasOpponent)
            cars[1].Setup(simRace.cars[1], race.opponent.carParams);
        else
            cars[1].gameObject.SetActive(false);
        ui.Setup(cars[0], simRace.targetDistance);

        cameraControl = FindObjectOfType<RaceCameraControl>();
        // Without a camera controller, the intro is skipped and the countdown starts immediately.
        if (cameraControl)
            cameraControl.PlayCameras();
        else
            IntroCamerasFinished();
    }

    public void IntroCamerasFinished()
    {
        // Only the first call made during the intro acts. Later calls are ignored.
        if (phase != Phase.Intro)
            return;

        phase = Phase.Countdown;
        race.SetState(RaceState.Started);
        simRace.StartRace();
        ui.countdown.Play(CountdownFinished, GetCountdownTime);
        if (cameraControl)
            cameraControl.CountdownStarted();
    }

    private int GetCountdownTime()
    {
        // Simulation time in milliseconds. For example, 1.5 s gives 1500.
        return (simRace.totalTime * 1000).ToInt();
    }

    private void CountdownFinished()
    {
        if (cameraControl)
            cameraControl.StartChasingMainCam();
    }

    private void Update()
    {
        // Nothing runs before the countdown, after the finish, or while paused, so pausing freezes
        // both the simulation and untickedTime.
        if ((phase != Phase.Countdown && phase != Phase.Racing) || paused)
            return;

        // Throttle input reaches the car only while the simulation is revving at the start.
        if (simRace.phase == SimRace.Phase.Revving)
            PlayerCar.SetThrottle(throttleHeld || ui.gasPedal.isPressed);

        untickedTime += FInt.Create(Time.deltaTime);
        // Fixed-step catch-up. For example, with a 0.02 s step and a 0.05 s frame, two ticks run
        // and 0.01 s carries over.
        while (untickedTime >= simRace.TimeStep) {
            untickedTime -= simRace.TimeStep;
            simRace.Tick();
        }

        // The moment the simulation switches to racing, the phase follows and the throttle is
        // released once.
        if (phase == Phase.Countdown && simRace.phase == SimRace.Phase.Racing) {
            phase = Phase.Racing;
            PlayerCar.SetThrottle(false);
        }

        if (!playerFinished && simRace.IsRacerFinished(0)) {
            playerFinished = true;
            if (WillEndEvent != null)
                WillEndEvent();
            if (cameraControl)
                cameraControl.SwitchToEndCam();
        }

        // Finish sets the Finished phase, so Update stops before a second call can happen.
        if (simRace.IsRaceFinished())
            Finish();
    }

    private void PlayerGearShifted(int gear, Car.ShiftType shiftType)
    {
        // Shows a shift marker at the player's car, then re-raises the shift as a static event.
        ShiftIndicator.Create(shiftType, cars[0].transform.position);
        if (PlayerGearShiftedEvent != null)
            PlayerGearShiftedEvent(gear, shiftType);
    }

    public void ThrottleDownAction()
    {
        throttleHeld = true;
    }

    public void ThrottleUpAction()
    {
        throttleHeld = false;
    }

    public void ShiftAction()
    {
        // Shifts are ignored while paused or before the player's car has started racing.
        if (!paused && PlayerCar.IsRaceStarted)
            PlayerCar.ShiftUp();
    }

    public void NitroAction()
    {
        // Nitro also requires some nitro to remain.
        if (!paused && PlayerCar.IsRaceStarted && PlayerCar.HasNitroRemaining)
            PlayerCar.StartNitro();
    }

    public void PauseAction()
    {
        // Pausing works only during the countdown or racing, and never twice.
        if (paused || (phase != Phase.Countdown && phase != Phase.Racing))
            return;

        paused = true;
        if (PausedEvent != null)
            PausedEvent(true);
    }

    public void ResumeAction()
    {
        if (!paused)
            return;

        paused = false;
        if (PausedEvent != null)
            PausedEvent(false);
    }

    public void ContinueAction()
    {
        // Returning to the menu works only after Finish.
        if (phase == Phase.Finished)
            SceneManager.LoadScene(MenuScene);
    }

    private void Finish()
    {
        phase = Phase.Finished;

        // Results and the finished state are set on the race before the win and the reward are
        // read from it.
        Race.Result playerResult = GetResult(0);
        race.SetPlayerResult(playerResult);
        if (HasOpponent)
            race.SetOpponentResult(GetResult(1));
        race.SetState(RaceState.Finished);
        bool won = race.HasPlayerWon();

        Reward reward = race.GetTotalReward();
        // Every currency in the reward is added, then XP, then the profile record.
        foreach (CurrencyType currency in reward.GetCurrencyTypes())
            PlayerData.AddCurrency(currency, reward.GetCurrency(currency), false);
        PlayerData.AddXP(reward.Xp);
        ProfileData.AddReward(reward);

        RaceData raceData = race.raceData;
        RaceManager.Instance.RaceCompleted(raceData, won);
        ProfileData.AddShifts(playerResult.earlyShifts, playerResult.perfectShifts, playerResult.lateShifts);
        // A race in the player's own car records time, tier and car stats. Other races add only
        // distance, then save the profile.
        if (race.UsePlayerCar) {
            ProfileData.RaceCompleted(raceData.distance, playerResult.timeMillis, raceData.Tier, race.playerCarParams.id);
            if (won)
                ProfileData.RaceWonWithCar(race.playerCarParams.id);
        } else {
            ProfileData.AddDistance(raceData.distance);
            ProfileData.Save();
        }
        GameSessionInfo.RaceCompleted(raceData, won);

        ui.ShowResults(race);
    }

    private Race.Result GetResult(int index)
    {
        Car car = simRace.cars[index];
        var result = new Race.Result();
        // Collects one car's stats from the simulation by index, where 0 is the player and 1 is
        // the opponent.
        result.timeMillis = simRace.GetFinishTime(index);
        result.perfectShifts = car.GetPerfectShiftCount();
        result.earlyShifts = car.GetEarlyShiftCount();
        result.lateShifts = car.GetLateShiftCount();
        result.perfectStart = car.HadPerfectStart();
        result.finishSpeed = simRace.GetFinishSpeed(index);
        result.timeTo60Millis = GetTimeToSpeed(index, 60);
        result.timeTo100Millis = GetTimeToSpeed(index, 100);
        return result;
    }

    // Null if the car never reached that speed.
    private int? GetTimeToSpeed(int index, int mph)
    {
        int time = simRace.GetTimeToSpeed(index, (FInt)mph);
        // Zero or negative counts as never reached. For example, 0 gives null.
        return time > 0 ? time : (int?)null;
    }
}
