/*
 * Wraps a CarEngine and one CarInputFrame that the car and its engine share. Setup hands the
 * engine this car and that input object, so the input setters here only raise flags that the
 * engine reads on its next Tick. Each Tick can let a CarAI set the input from the engine's RPM,
 * records any change in input, and advances the engine. It then compares the engine's previous and
 * current frames to fire the shift start and end events and to store a grade for each gear, and
 * finally moves the position forward and appends a CarFrame. Reset sizes its arrays from the
 * engine's gears, so Setup must run first, and Clone rewires the copied engine and AI to the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Car
{
    [UnityEngine.SerializeField]
    private CarEngine engine = new CarEngine();

    [UnityEngine.SerializeField]
    private CarAI ai;

    [UnityEngine.SerializeField]
    private CarInputFrame input = new CarInputFrame();

    public int index;
    public State state;

    public bool loggingEnabled = true;
    public bool logInputFrames = true;
    private bool logEngineFrames;

    public List<CarInputFrame> inputFrames = new List<CarInputFrame>();
    private List<CarEngineFrame> engineFrames = new List<CarEngineFrame>();
    public List<CarFrame> carFrames = new List<CarFrame>();

    public Nullable<ShiftType> shiftToDisplay;
    public FInt position;
    public int framesPlayed;

    /// <summary>
    /// Holds the grade of the shift out of each gear index. Entry 0 is the launch shift out of gear
    /// 0 that the engine makes on the first race tick. Reset resizes this array to the real gear
    /// count.
    /// </summary>
    private Nullable<ShiftType>[] gearShifts = new Nullable<ShiftType>[7];

    private bool isAiEnabled;

    //calcs
    private readonly FInt secondsInHour = (FInt)3600;
    /// <summary>
    /// Equals 1609.34, which converts miles per hour into metres per second once divided by
    /// secondsInHour.
    /// </summary>
    private readonly FInt miles2Metres = (FInt)160934 / 100;
    /// <summary>
    /// Reset reuses this value as the starting capacity of carFrames.
    /// </summary>
    private int initialCarFramesCount;

    public FInt Speed { get { return engine.curr.speed; } }
    public int DisplaySpeed { get { return (int) Speed; } }
    public int RPM { get { return engine.curr.rpm.ToInt(); } }
    public int MaxRPM { get { return CurrentGear.maxRPM.ToInt(); } }
    public int GearNum { get { return engine.curr.gearIndex; } }
    public CarGear CurrentGear { get { return engine.CurrentGear; } }
    /// <summary>
    /// This is the highest valid gear index, not the number of gears.
    /// </summary>
    public int MaxGear { get { return engine.gears.Length - 1; } }
    public ShiftType CurrentPotentialShiftType { get { return engine.currentPotentialShiftType; } }

    public bool HasWheelspin { get { return engine.curr.wheelspinTime > 0; } }
    public bool HasNitroInstalled { get { return NitroMaxTime > 0; } }
    public bool HasNitroRemaining { get { return engine.curr.nitroRemainingTime > 0; } }
    public bool NitroOn { get { return engine.curr.nitroOn; } }
    public float NitroMaxTime { get { return engine.baseNitroTime.ToFloat(); } }
    public float NitroCurrentTime { get { return engine.curr.nitroRemainingTime.ToFloat(); } }

    public bool IsShifting { get { return engine.curr.shiftTime > 0; } }
    public bool IsRaceStarted { get { return state == State.Started; } }
    public bool IsRevvingUp { get { return input.throttle; } }

    public event Action<int, ShiftType> GearShiftStartEvent;
    public event Action GearShiftEndEvent;

    public enum State
    {
        Idle,
        Revving,
        Started,
        Finished
    }

    public enum ShiftType
    {
        VeryEarly,
        Early,
        Good,
        Perfect,
        Late
    }

    public bool IsReplaying { get { return ai != null && ai.IsReplaying; } }

    public void Setup(CarEngineParams engineParams)
    {
        engine.Setup(engineParams);
        engine.car = this;
        engine.input = input;
    }

    public void SetupForAI(CarAIOptions options = null)
    {
        ai = new CarAI();
        ai.Init(this, options);
        isAiEnabled = true;
    }

    public void SetReplayMode(List<CarInputFrame> inputFrames)
    {
        // Without a prior SetupForAI there is no AI, so the call has no effect.
        if (ai != null)
            ai.SetReplay(inputFrames);
    }

    public List<CarInputFrame> GetReplayInputs()
    {
        return ai != null ? ai.ReplayFrames : null;
    }

    public void DisableReplayMode()
    {
        if (ai != null)
            ai.ClearReplay();
    }

    public void EnsureCarFrameListCapacity(int elementCount)
    {
        initialCarFramesCount = elementCount;
        if (carFrames.Capacity < elementCount)
            carFrames.Capacity = elementCount;
    }

    public void Reset()
    {
        engine.Reset();
        position = FInt.ZeroF;
        // Reset uses new arrays and lists instead of clearing the old ones, so any list a caller
        // took from a public field before the reset keeps its contents.
        gearShifts = new Nullable<ShiftType>[engine.gears.Length];
        state = State.Idle;
        framesPlayed = 0;

        engineFrames = new List<CarEngineFrame>();
        inputFrames = new List<CarInputFrame>();
        carFrames = new List<CarFrame>(initialCarFramesCount);
    }

    public void RevvingStarted()
    {
        state = State.Revving;
        if (isAiEnabled)
            ai.StartedRevving();
    }

    public void RaceStarted(FInt startTime)
    {
        state = State.Started;
        if (isAiEnabled)
            ai.RaceStarted();
        engine.RaceStarted(startTime);
    }

    public void Tick(FInt deltaTime, FInt totalTime)
    {
        // The frame number and time are stamped before the AI runs and before recording, so each
        // recorded input carries the frame that replay looks up.
        input.frame = framesPlayed;
        input.frameTime = totalTime;

        if (isAiEnabled)
        {
            // When the remaining wheelspin fits inside this step, the AI gets the RPM without the
            // wheelspin wobble, so it judges shifts on the settled value.
            bool nextFrameWillStopWheelspin = engine.WillWheelspinEndThisTick(deltaTime);
            FInt rpm = engine.GetCurrentRPM(totalTime, nextFrameWillStopWheelspin);
            ai.Tick(deltaTime, totalTime, rpm);
        }

        if (logInputFrames)
        {
            // Only changes of flags are stored. Replay sets input only on those frames and keeps
            // the last input in between.
            if (inputFrames.Count == 0 || !inputFrames[inputFrames.Count - 1].IsSame(input))
                inputFrames.Add(input.Clone());
        }

        //CAR TICK
        engine.Tick(deltaTime, totalTime);

        if (logEngineFrames)
            engineFrames.Add(engine.curr.Clone());

        if (engine.curr.gearIndex != engine.prev.gearIndex) { // Just Shifted Gear
            shiftToDisplay = engine.prev.shiftType; // not shiftType because Auto shift marks the gear as Early! No bueno.
            // prev.shiftType is the grade computed at the end of the previous tick, so it reflects
            // the RPM at the moment the shift was requested.
            gearShifts[engine.prev.gearIndex] = engine.prev.shiftType;

            if (GearShiftStartEvent != null)
                GearShiftStartEvent(engine.prev.gearIndex, engine.prev.shiftType);
        }

        // This fires once, on the tick in which the engine's shift countdown reaches zero or less.
        if (engine.curr.shiftTime <= 0 && engine.prev.shiftTime > 0) {
            if (GearShiftEndEvent != null)
                GearShiftEndEvent();
        }

        // Example: at 60 mph with deltaTime 0.02, the car moves 60/3600 × 0.02 × 1609.34, about
        // 0.54 m.
        position += Speed/secondsInHour*deltaTime*miles2Metres;
        var carFrame = new CarFrame(Speed, position, totalTime);
        carFrames.Add(carFrame);
        framesPlayed++;
    }

    /// <summary>
    /// Projects the position assuming constant current speed, using the factor 1609. For example,
    /// 100 mph over 1 s adds about 44.7 m.
    /// </summary>
    public float GetPositionAfter(float time)
    {
        return position.ToFloat() + ((Speed.ToFloat() / 3600f) * time * 1609f);
    }

    /// <summary>
    /// This only raises a flag, which the engine consumes on a tick when it is not mid-shift. A
    /// return of true means the car is not in top gear, not that it shifted.
    /// </summary>
    public bool ShiftUp()
    {
        if (engine.CanShiftUp) {
            input.shift = true;
            return true;
        }

        return false;
    }

    public void SetThrottle(bool throttle)
    {
        input.throttle = throttle;
    }

    public void StartNitro()
    {
        input.nitro = true;
    }

    public void SetCurrentInput(CarInputFrame inputFrame)
    {
        input.SetFrom(inputFrame);
    }

    public bool HadPerfectStart()
    {
        return gearShifts[0].HasValue && gearShifts[0].Value == ShiftType.Perfect;
    }

    /// <summary>
    /// Good shifts count here along with VeryEarly and Early, because only Perfect and Late are
    /// excluded.
    /// </summary>
    public int GetEarlyShiftCount()
    {
        return ArrayExtensions.Count(gearShifts, new Predicate<Nullable<ShiftType>>(gs => gs.HasValue && gs.Value != ShiftType.Perfect && gs.Value != ShiftType.Late), 1);
    }

    public int GetPerfectShiftCount()
    {
        return ArrayExtensions.Count(gearShifts, new Predicate<Nullable<ShiftType>>(gs => gs.HasValue && gs.Value == ShiftType.Perfect), 1);
    }

    public int GetLateShiftCount()
    {
        return ArrayExtensions.Count(gearShifts, new Predicate<Nullable<ShiftType>>(gs => gs.HasValue && gs.Value == ShiftType.Late), 1);
    }

    public bool HadPerfectRun()
    {
        // Gears not yet shifted count as perfect, so this returns true before the race.
        return ArrayExtensions.TrueForAll(gearShifts, new Predicate<Nullable<ShiftType>>(gs => !gs.HasValue || gs.Value == ShiftType.Perfect));
    }

    public int[] GetPerfectShiftRPMs()
    {
        var res = new int[engine.gears.Length];
        // The target lies nine tenths of the way from perfectRPM to perfectMaxRPM. For example,
        // 6000 and 6500 give 6450.
        var perfectStart = FInt.OneF * 9 / 10;
        for (int i = 0; i < engine.gears.Length; i++)
            res[i] = MathFInt.Lerp(engine.gears[i].perfectRPM, engine.gears[i].perfectMaxRPM, perfectStart).ToInt();
        return res;
    }

    public void ForcePerfectStartRPM()
    {
        int rpm = GetPerfectShiftRPMs()[0];
        ForceStartRPM(rpm);
    }

    public void ForceMaxStartRPM()
    {
        FInt rpm = engine.gears[0].maxRPM;
        ForceStartRPM(rpm.IntValue);
    }

    private void ForceStartRPM(int rpm)
    {
        engine.ForceRPM(rpm);
    }

    public void ForceSpeed(float speed)
    {
        engine.curr.speed = FInt.Create(speed);
    }

    public void DebugSetGearToMax()
    {
        engine.ForceMaxGear();
    }

    string GetTag()
    {
        return "[Car/" + index + "] ";
    }

    public void DrawDebugButtons(int startRow, int startColumn)
    {
        GUIGrid.Box(startRow, startColumn, "Spd:\n" + Speed);
        GUIGrid.Box(startRow, startColumn + 2, "RPM:\n" + RPM.ToString("f2"));
    }

    public Car Clone()
    {
        // MemberwiseClone copies the event delegates, so the clone starts with the same
        // subscribers.
        Car car = (Car)MemberwiseClone();

        car.input = input.Clone();
        if (isAiEnabled) {
            // The cloned AI must point at the new car, or it would keep driving the original.
            car.ai = ai.Clone();
            car.ai.car = car;
        }

        car.engine = engine.Clone();
        // The cloned engine must read the clone's input and state, not the original's.
        car.engine.input = car.input;
        car.engine.car = car;

        car.gearShifts = (Nullable<ShiftType>[])gearShifts.Clone();
        // The lists are copied so that ticks on the clone do not append to the original.
        // CarInputFrame elements are still shared instances.
        car.inputFrames = new List<CarInputFrame>(car.inputFrames);
        car.engineFrames = new List<CarEngineFrame>(car.engineFrames);
        car.carFrames = new List<CarFrame>(car.carFrames);

        return car;
    }
}
