/*
 * Simulates a drivetrain in fixed-point math. Setup copies the stats and gear data, then resets.
 * Each Tick first copies the current frame into prev; since CarEngineFrame is a struct, prev is a
 * snapshot. Then it runs either the race step (nitro, wheelspin, shift, RPM from speed,
 * acceleration, speed, clamp) or, before the start, revs the RPM up or down by throttle. It ends
 * by grading the RPM as a potential shift type. The car and input fields, set by Car, supply the
 * race state and the throttle, shift and nitro flags, and this class clears the shift flag when it
 * takes it.
 */
using System;

[Serializable]
public class CarEngine
{
    [NonSerialized]
    public Car car;

    [NonSerialized]
    public CarInputFrame input;

    public CarEngineFrame prev;
    public CarEngineFrame curr;
    public CarGear[] gears;
    public Car.ShiftType currentPotentialShiftType;
    public FInt baseNitroTime = (FInt)1;

    private FInt powerMultiplier;
    private int revPower;
    private int framesPlayed;
    private FInt baseShiftTime;
    private FInt power;
    private FInt weight;
    private FInt grip;
    private FInt nitroPower;
    private FInt startTime;
    /// <summary>
    /// Setup replaces this default.
    /// </summary>
    private StatGroup stats = new StatGroup(215, 2679, 3174, 510, 3, 100);

    /// <summary>
    /// Indexed by gear index, with gears beyond the array using the last entry. Lower gears get the
    /// larger factors.
    /// </summary>
    private readonly FInt[] gearFactors = { (FInt)13 / 10, (FInt)13 / 10, (FInt)11 / 10, (FInt)1, (FInt)7 / 10, (FInt)5 / 10, (FInt)3 / 10 };

    /// <summary>
    /// SetShiftFactor uses these in the order VeryEarly, Early, Perfect, Late. Each value scales
    /// acceleration right after a shift and fades back to 1 over its duration, so a VeryEarly shift
    /// starts at 0.6 for 3 s and a Perfect one at 1.2 for 2 s.
    /// </summary>
    private readonly ShiftFactor[] shiftFactors = {
        new ShiftFactor { value = (FInt)6 / 10, duration = (FInt)3 },
        new ShiftFactor { value = (FInt)8 / 10, duration = (FInt)2 },
        new ShiftFactor { value = (FInt)12 / 10, duration = (FInt)2 },
        new ShiftFactor { value = (FInt)7 / 10, duration = (FInt)25 / 10 }
    };

    private FInt wheelspinBaseFactor = (FInt)8 / 10;
    private readonly FInt BaseRPM = (FInt)1000;
    private readonly FInt MaxRPM = (FInt)8000;
    private FInt initialSpeed = (FInt)2;
    private FInt minEarlyAccFactor = (FInt)7 / 10;
    private FInt minOverAccFactor = (FInt)1 / 10;
    private FInt accFactorBelowMinSpeed = (FInt)5 / 10;
    private FInt maxOverAccFactor = (FInt)61 / 100;
    private FInt accelerationMagicFactor = (FInt)130;
    private FInt revMagicFactor = (FInt)13 / 10;
    private FInt perfectWheelspinMult = (FInt)5 / 10;
    private FInt secondsInMinute = (FInt)60;

    /// <summary>
    /// Equals the gear count, so callers subtract 1 to get the top gear index.
    /// </summary>
    private int MaxGearIndex { get { return gears.Length; } }
    public CarGear CurrentGear { get { return gears[curr.gearIndex]; } }
    public bool CanShiftUp { get { return curr.gearIndex < gears.Length - 1; } }

    public void Setup(CarEngineParams engineParams)
    {
        stats = engineParams.stats;
        powerMultiplier = engineParams.powerMultiplier;
        revPower = engineParams.revPower;

        baseNitroTime = (FInt)stats.nitroTime;
        // Divides the gearbox stat by 1000. For example, 500 gives a shift pause of 0.5 in
        // deltaTime units.
        baseShiftTime = (FInt)stats.gearbox / 1000;
        power = (FInt)stats.power;
        weight = (FInt)stats.weight;
        grip = (FInt)stats.grip;
        nitroPower = (FInt)stats.nitroPower;

        SetupEngine(engineParams.engineProfile);
        // Reset runs after baseNitroTime is set so the first frame starts with a full nitro tank.
        Reset();
    }

    private void SetupEngine(EngineProfile engineProfile)
    {
        // Array.Resize creates the array when gears is null and keeps any existing CarGear
        // objects.
        Array.Resize(ref gears, engineProfile.GearCount);
        for (int i = 0; i < engineProfile.GearCount; i++) {
            EngineProfile.GearData data = engineProfile.gearData[i];
            if (gears[i] == null)
                gears[i] = new CarGear();
            gears[i].SetData(data);
        }
    }

    public void RaceStarted(FInt startTime)
    {
        // Wheelspin depends on the RPM held at launch, so any RPM forced before this call changes
        // it. The shift request moves the car out of gear 0 on the first race tick.
        CalcInitialWheelspinTime();
        input.shift = true;
        curr.speed = initialSpeed;
        this.startTime = startTime;
    }

    public void Tick(FInt deltaTime, FInt totalTime)
    {
        SetValuesToPrevious();

        if (car.state == Car.State.Started) {
            CalcNitro(deltaTime);
            CalcWheelspinTime(deltaTime);

            // While shiftTime is positive, RPM, acceleration and speed are frozen apart from
            // ClampSpeed, and only the countdown runs.
            if (curr.shiftTime <= FInt.ZeroF) {
                if (prev.shiftTime > FInt.ZeroF)
                    curr.shiftTime = FInt.ZeroF;

                // A request made mid-shift stays set and is carried out once the pause ends.
                if (input.shift) {
                    input.shift = false;
                    ShiftUp();
                }

                // The steps must run in this order, because acceleration reads the RPM just
                // computed and speed reads that acceleration.
                CalcShiftTime(deltaTime);
                CalcRPM(totalTime);
                CalcAcceleration();
                CalcSpeed(deltaTime);
            } else {
                curr.shiftTime -= deltaTime;
            }

            ClampSpeed(deltaTime);
        } else if (input.throttle) {
            RevUp(deltaTime);
        } else {
            RevDown(deltaTime);
        }

        // The grade is stored in curr.shiftType, which becomes prev.shiftType next tick and
        // decides the factor of the next shift.
        RefreshPotentialShiftType();
        curr.totalTime = totalTime;
        framesPlayed++;
    }

    public void SetValuesToPrevious()
    {
        prev = curr;
    }

    private bool ShiftUp()
    {
        return ShiftUp(prev.shiftType);
    }

    private bool ShiftUp(Car.ShiftType type)
    {
        if (curr.gearIndex < gears.Length - 1) {
            // Leaving gear 0 applies no shift factor, because the launch is governed by wheelspin
            // instead.
            if (curr.gearIndex != 0)
                SetShiftFactor(type);

            curr.gearIndex++;
            CalcRPMOnShift();
            curr.shiftTime = baseShiftTime;
            return true;
        }

        return false;
    }

    private void CalcNitro(FInt deltaTime)
    {
        if (curr.nitroOn) {
            curr.nitroRemainingTime -= deltaTime;
            if (curr.nitroRemainingTime <= FInt.ZeroF)
                curr.nitroOn = false;
        } else if (input.nitro && curr.nitroRemainingTime > FInt.ZeroF) {
            curr.nitroOn = true;
        }
    }

    private void CalcShiftTime(FInt deltaTime)
    {
        if (curr.shiftFactorCurrentTime > FInt.ZeroF) {
            // The ratio falls from 1 to 0, so the factor moves from its base back to 1. A Perfect
            // 1.2 over 2 s is about 1.1 after 1 s.
            curr.shiftFactor = MathFInt.Lerp(FInt.OneF, curr.shiftFactorBase, curr.shiftFactorCurrentTime / curr.shiftFactorTime);
            curr.shiftFactorCurrentTime -= deltaTime;
        } else {
            curr.shiftFactor = FInt.OneF;
        }
    }

    private void CalcRPMOnShift()
    {
        curr.rpm = GetRPMFromSpeed();
        // The RPM after a shift is taken from speed in the new gear but never drops below 1000.
        if (curr.rpm < BaseRPM)
            curr.rpm = BaseRPM;
    }

    private void CalcRPM(FInt totalTime)
    {
        curr.rpm = GetCurrentRPM(totalTime, false);
    }

    public FInt GetCurrentRPM(FInt totalTime, bool forceNoWheelspin = false)
    {
        if (curr.wheelspinTime > FInt.ZeroF && !forceNoWheelspin) {
            FInt elapsed = totalTime - startTime;
            FInt wobble = MathFInt.Sin(elapsed * 20 * MathFInt.Rad2Deg);
            // Wheelspin adds an oscillation of up to ±300 RPM driven by the time since the start.
            return GetRPMFromSpeed() + wobble * 300;
        }

        return GetRPMFromSpeed();
    }

    private FInt GetRPMFromSpeed()
    {
        CarGear gear = CurrentGear;
        // Maps speed linearly onto the gear's RPM range, clamped at both ends. With speeds 0–50
        // and RPM 1000–7000, a speed of 25 gives 4000.
        return MathFInt.ClampedILerp(curr.speed, gear.minSpeed, gear.maxSpeed) * (gear.maxRPM - gear.minRPM) + gear.minRPM;
    }

    private void CalcSpeed(FInt deltaTime)
    {
        curr.speed += curr.acceleration * deltaTime;
    }

    private void ClampSpeed(FInt deltaTime)
    {
        CarGear gear = CurrentGear;
        if (curr.speed > gear.maxSpeed)
            curr.speed = MathFInt.Lerp(curr.speed, gear.maxSpeed, deltaTime * 5);
    }

    private void RevUp(FInt deltaTime)
    {
        FInt gearFactor = GetGearFactor(curr.gearIndex);
        FInt headroom = (MaxRPM - curr.rpm) / MaxRPM;
        // In gear 0 the gear factor and revMagicFactor are both 1.3 and cancel. With revPower 100
        // at 1000 RPM, the RPM climbs 100 × 0.875 × 60 = 5250 per second, and the rate shrinks
        // toward 8000.
        curr.rpm += revPower / gearFactor * headroom * revMagicFactor * (deltaTime * secondsInMinute);
        curr.rpm = MathFInt.Clamp(curr.rpm, FInt.ZeroF, CurrentGear.maxRPM);
    }

    private void RevDown(FInt deltaTime)
    {
        // With revPower 100 the RPM falls 70 × 60 = 4200 per second, floored at 0 rather than
        // BaseRPM.
        curr.rpm -= (revPower / (FInt)5 + 50) * (deltaTime * secondsInMinute);
        if (curr.rpm < FInt.ZeroF)
            curr.rpm = FInt.ZeroF;
    }

    private void CalcInitialWheelspinTime()
    {
        curr.wheelspinTime = power * 1000 / (grip / 100) / weight;
        CarGear gear = CurrentGear;
        curr.wheelspinTime *= GetInitialWheelspinTimeMultiplier(curr.rpm, gear.minRPM, gear.perfectRPM, gear.perfectMaxRPM, gear.maxRPM, perfectWheelspinMult);
    }

    private FInt GetInitialWheelspinTimeMultiplier(FInt rpm, FInt minRPM, FInt minPerfectRPM, FInt maxPerfectRPM, FInt maxRPM, FInt perfectMultiplier)
    {
        FInt multiplier = FInt.ZeroF;

        if (rpm < minPerfectRPM) {
            // The multiplier runs from 1 at minRPM down to perfectMultiplier across the perfect
            // window, then back up to 1 at maxRPM. Doubled, it spans 1 to 2 with the default 0.5.
            multiplier = FInt.OneF - MathFInt.ClampedILerp(rpm, minRPM, minPerfectRPM) * (FInt.OneF - perfectMultiplier);
        } else if (rpm < maxPerfectRPM) {
            multiplier = perfectMultiplier;
        } else {
            multiplier = MathFInt.ClampedILerp(rpm, maxPerfectRPM, maxRPM) * (FInt.OneF - perfectMultiplier) + perfectMultiplier;
        }

        multiplier *= 2;
        return multiplier;
    }

    private void CalcWheelspinTime(FInt deltaTime)
    {
        if (curr.wheelspinTime > FInt.ZeroF) {
            curr.wheelspinFactor = wheelspinBaseFactor;
            curr.wheelspinTime -= deltaTime;
        } else {
            curr.wheelspinFactor = FInt.OneF;
        }
    }

    public bool WillWheelspinEndThisTick(FInt deltaTime)
    {
        // This is also true when no wheelspin remains.
        return curr.wheelspinTime <= deltaTime;
    }

    private FInt GetGearFactor(int gearNum)
    {
        return gearFactors[UnityEngine.Mathf.Clamp(gearNum, 0, gearFactors.Length - 1)];
    }

    private FInt GetAccelerationFactor(int gearNum)
    {
        CarGear gear = CurrentGear;

        if (curr.rpm < gear.goodRPM) {
            // Below goodRPM the factor ramps to 1 from 0.5, or from 0.7 once speed reaches the
            // gear's minSpeed.
            FInt minFactor = curr.speed < gear.minSpeed ? accFactorBelowMinSpeed : minEarlyAccFactor;
            return MathFInt.ClampedILerp(curr.rpm, gear.minRPM, gear.goodRPM) * (FInt.OneF - minFactor) + minFactor;
        }

        if (curr.rpm < gear.perfectMaxRPM)
            return FInt.OneF;

        FInt overRev = MathFInt.ClampedILerp(curr.rpm, gear.perfectMaxRPM, gear.maxRPM);
        // Above perfectMaxRPM the factor falls linearly to 0.1 at maxRPM, starting from 1 in most
        // gears but from 0.61 in the top gear.
        FInt topFactor = gearNum == MaxGearIndex - 1 ? maxOverAccFactor : FInt.OneF;
        return (FInt.OneF - overRev) * (topFactor - minOverAccFactor) + minOverAccFactor;
    }

    private void CalcAcceleration()
    {
        FInt totalPower = power;
        if (curr.nitroOn)
            totalPower += nitroPower;

        // All terms multiply, so a zero in any of them stops acceleration.
        curr.acceleration = totalPower * GetAccelerationFactor(curr.gearIndex) * curr.shiftFactor * curr.wheelspinFactor * GetGearFactor(curr.gearIndex) * powerMultiplier * accelerationMagicFactor / weight;
    }

    private void SetShiftFactor(Car.ShiftType shiftType)
    {
        switch (shiftType) {
            case Car.ShiftType.VeryEarly:
                SetShiftFactor(shiftFactors[0]);
                break;
            case Car.ShiftType.Early:
                SetShiftFactor(shiftFactors[1]);
                break;
            case Car.ShiftType.Good:
                // A Good shift sets no new factor, so a factor still fading from an earlier shift
                // carries on.
                break;
            case Car.ShiftType.Perfect:
                SetShiftFactor(shiftFactors[2]);
                break;
            case Car.ShiftType.Late:
                SetShiftFactor(shiftFactors[3]);
                break;
        }
    }

    private void SetShiftFactor(ShiftFactor factor)
    {
        curr.shiftFactor = factor.value;
        curr.shiftFactorBase = factor.value;
        curr.shiftFactorCurrentTime = factor.duration;
        curr.shiftFactorTime = factor.duration;
    }

    private void RefreshPotentialShiftType()
    {
        CarGear gear = gears[curr.gearIndex];

        if (curr.rpm < gear.earlyRPM) {
            currentPotentialShiftType = Car.ShiftType.VeryEarly;
        } else if (curr.rpm < gear.goodRPM) {
            currentPotentialShiftType = Car.ShiftType.Early;
        } else if (curr.rpm < gear.perfectRPM) {
            currentPotentialShiftType = Car.ShiftType.Good;
        } else if (curr.rpm < gear.perfectMaxRPM) {
            currentPotentialShiftType = Car.ShiftType.Perfect;
        } else {
            currentPotentialShiftType = Car.ShiftType.Late;
        }

        curr.shiftType = currentPotentialShiftType;
    }

    public void Reset()
    {
        // This starts the car in gear 0 at speed 0 and 1000 RPM with a full nitro tank, and prev
        // begins equal to curr.
        curr = new CarEngineFrame { nitroRemainingTime = baseNitroTime, rpm = BaseRPM, shiftFactor = FInt.OneF };
        SetValuesToPrevious();
    }

    public void ForceRPM(int rpm)
    {
        curr.rpm = (FInt)rpm;
        // Regrading matters because a launch RPM forced before RaceStarted sets the grade of the
        // shift out of gear 0.
        RefreshPotentialShiftType();
    }

    public void ForceMaxGear()
    {
        curr.gearIndex = MaxGearIndex - 1;
    }

    public void DebugSetSpeed(FInt speed)
    {
        curr.speed = speed;
    }

    public CarEngine Clone()
    {
        // The clone shares the gears array and its CarGear objects. prev and curr are struct
        // copies.
        return (CarEngine)MemberwiseClone();
    }

    public class ShiftFactor
    {
        public FInt value;
        public FInt duration;
    }
}

[Serializable]
public struct CarEngineFrame
{
    public int gearIndex;
    public FInt speed;
    public FInt acceleration;

    public FInt rpm;

    public FInt wheelspinFactor;
    public FInt wheelspinTime;

    public bool nitroOn;
    public FInt nitroRemainingTime;

    public FInt shiftTime;
    public FInt shiftFactor;
    public FInt shiftFactorBase;
    public FInt shiftFactorTime;
    public FInt shiftFactorCurrentTime;

    public FInt totalTime;

    public Car.ShiftType shiftType;

    public CarEngineFrame Clone()
    {
        return (CarEngineFrame)MemberwiseClone();
    }
}
