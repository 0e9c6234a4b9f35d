/// <summary>
/// Builds engine data for simulated race cars: a fixed six-gear profile of speed bands and a
/// parameter set whose power can be varied. It also drives cars frame by frame the way a player
/// would. While revving it holds the throttle until the RPM reaches the Perfect band. After the
/// start it shifts up whenever the RPM enters the grade requested for that car.
/// </summary>
public static class RaceCars
{
    public static EngineProfile Profile()
    {
        var profile = new EngineProfile();
        // Each row is gear, minimum speed, then the early, good, perfect and over thresholds, and
        // the maximum speed. Gears 0 and 1 share the same bands.
        profile.gearData = new[] {
            Gear(0, 0, 1000, 1500, 2000, 2500, 3000),
            Gear(1, 0, 1000, 1500, 2000, 2500, 3000),
            Gear(2, 1500, 2500, 3200, 3900, 4500, 5000),
            Gear(3, 3000, 4500, 5500, 6200, 7000, 7500),
            Gear(4, 5000, 7000, 8200, 9200, 10000, 10500),
            Gear(5, 7000, 9000, 11000, 12500, 13500, 14000)
        };
        return profile;
    }

    private static EngineProfile.GearData Gear(int gear, int min, int early, int good, int perfect, int over, int max)
    {
        var data = new EngineProfile.GearData(gear, min, max);
        data.earlySpeed = early;
        data.goodSpeed = good;
        data.perfectSpeed = perfect;
        data.overSpeed = over;
        // Every gear gets the same RPM range, 1000 to 8000; only the speed bands differ from gear
        // to gear.
        data.minRPM = 1000;
        data.maxRPM = 8000;
        return data;
    }

    public static CarEngineParams Params(int power = 215)
    {
        // revPower follows the power argument, so Params(300) raises both the stat and the rev
        // power over the default 215.
        return new CarEngineParams {
            stats = new StatGroup(power, 2679, 3174, 510, 3, 100),
            powerMultiplier = FInt.OneF,
            engineProfile = Profile(),
            revPower = power
        };
    }

    // Drives each car given a grade like a player: a perfect launch, then shifts of that grade.
    public static void RunToFinish(SimRace race, params Car.ShiftType?[] shiftOn)
    {
        // Stops at the finish or after 64 * 60 = 3840 ticks, so a car that never finishes cannot
        // hang the test.
        for (int frame = 0; frame < 64 * 60 && !race.IsRaceFinished(); frame++) {
            for (int i = 0; i < shiftOn.Length; i++) {
                Car car = race.cars[i];
                // A null grade leaves that car alone, for example a car set up for AI.
                if (!shiftOn[i].HasValue)
                    continue;
                // This compares enum order: the throttle stays on below Perfect and comes off at
                // Perfect or above, which keeps the launch RPM around the Perfect band.
                if (car.state == Car.State.Revving)
                    car.SetThrottle(car.CurrentPotentialShiftType < Car.ShiftType.Perfect);
                else if (car.IsRaceStarted && !car.IsShifting && car.CurrentPotentialShiftType == shiftOn[i].Value)
                    car.ShiftUp();
            }
            // One tick per frame, after every car's input for that frame has been applied.
            race.Tick();
        }
    }
}
