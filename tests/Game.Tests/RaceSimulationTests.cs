/*
 * Runs the race simulation in process with no game scene. SimRace is built from engine parameters,
 * started, and advanced one Tick at a time. Tests steer cars through Car methods such as
 * SetThrottle, ShiftUp and StartNitro. They then check finish times, shift grades, nitro state,
 * launch quality and positions. Setting revvingTime to zero makes a race begin right after
 * StartRace. Otherwise the tests tick through the revving period before the cars move.
 */
using System.Collections.Generic;
using Xunit;

public class RaceSimulationTests
{
    private static SimRace NewRace(params CarEngineParams[] cars)
    {
        var race = new SimRace();
        race.SetupCars(cars);
        return race;
    }

    [Fact]
    public void QuarterMileRace_PlayerShiftingPerfectlyInTheStrongerCar_BeatsTheAI()
    {
        // The player car gets 300 power against the AI's 215, so the player should win when it
        // also shifts perfectly.
        SimRace race = NewRace(RaceCars.Params(300), RaceCars.Params(215));
        race.cars[1].SetupForAI();
        var grades = new List<Car.ShiftType>();
        // Records the grade of every shift the player's car starts, in order.
        race.cars[0].GearShiftStartEvent += (gear, type) => grades.Add(type);
        race.StartRace();

        RaceCars.RunToFinish(race, Car.ShiftType.Perfect, null);

        int playerTime = race.GetFinishTime(0);
        int aiTime = race.GetFinishTime(1);
        Assert.True(race.IsRaceFinished());
        Assert.InRange(playerTime, 5000, 30000);
        // The lower bound of playerTime + 1 requires the AI to be strictly slower.
        Assert.InRange(aiTime, playerTime + 1, 40000);
        Assert.Equal(race.cars[0].MaxGear, grades.Count);
        // The first recorded shift is left out of the Perfect check; the perfect-shift counter
        // below likewise expects MaxGear - 1.
        Assert.All(grades.GetRange(1, grades.Count - 1), g => Assert.Equal(Car.ShiftType.Perfect, g));
        Assert.Equal(race.cars[0].MaxGear - 1, race.cars[0].GetPerfectShiftCount());
        // The AI car must also reach its top gear by the finish.
        Assert.Equal(race.cars[1].MaxGear, race.cars[1].GearNum);
    }

    [Fact]
    public void SameCars_TheBetterDriverWins()
    {
        SimRace race = NewRace(RaceCars.Params(), RaceCars.Params());
        race.StartRace();

        // Both cars are identical, so only the grade of their shifts separates them: car 0 shifts
        // Perfect and car 1 shifts Late.
        RaceCars.RunToFinish(race, Car.ShiftType.Perfect, Car.ShiftType.Late);

        Assert.True(race.GetFinishTime(0) < race.GetFinishTime(1));
        Assert.Equal(race.cars[1].MaxGear - 1, race.cars[1].GetLateShiftCount());
        Assert.Equal(0, race.cars[1].GetPerfectShiftCount());
    }

    [Theory]
    [InlineData(Car.ShiftType.VeryEarly)]
    [InlineData(Car.ShiftType.Early)]
    [InlineData(Car.ShiftType.Good)]
    [InlineData(Car.ShiftType.Perfect)]
    [InlineData(Car.ShiftType.Late)]
    public void ShiftUp_IsGradedByTheRpmBandItIsMadeIn(Car.ShiftType band)
    {
        SimRace race = NewRace(RaceCars.Params());
        Car car = race.cars[0];
        Car.ShiftType? firstGearShift = null;
        car.GearShiftStartEvent += (gear, type) => { if (gear == 1) firstGearShift = type; };
        // With no revving period the race starts at once, so first gear is reached without launch
        // handling.
        race.revvingTime = FInt.ZeroF;
        race.StartRace();

        // Stops as soon as the first-gear shift is recorded, or after 640 ticks.
        for (int frame = 0; frame < 64 * 10 && firstGearShift == null; frame++) {
            // The shift is made only when the current band equals the band under test, so the
            // recorded grade must match it.
            if (car.GearNum == 1 && !car.IsShifting && car.CurrentPotentialShiftType == band)
                car.ShiftUp();
            race.Tick();
        }

        Assert.Equal(band, firstGearShift);
    }

    [Fact]
    public void Nitro_AddsSpeedUntilItsTimeRunsOut()
    {
        SimRace race = NewRace(RaceCars.Params(), RaceCars.Params());
        race.revvingTime = FInt.ZeroF;
        race.StartRace();
        // One tick puts the race under way before the nitro is fired.
        race.Tick();
        race.cars[0].StartNitro();

        // After 128 ticks the nitro is still on and car 0 is faster. After 128 more it is off and
        // used up, and car 1, which never fired it, never had it on.
        for (int i = 0; i < 64 * 2; i++)
            race.Tick();
        Assert.True(race.cars[0].NitroOn);
        Assert.True(race.cars[0].Speed > race.cars[1].Speed);

        for (int i = 0; i < 64 * 2; i++)
            race.Tick();
        Assert.False(race.cars[0].NitroOn);
        Assert.False(race.cars[0].HasNitroRemaining);
        Assert.False(race.cars[1].NitroOn);
    }

    [Fact]
    public void Revving_RaisesTheRpmOnlyUnderThrottle_AndAPerfectLaunchBeatsAnOverRevvedOne()
    {
        SimRace race = NewRace(RaceCars.Params(), RaceCars.Params());
        race.StartRace();
        race.cars[0].SetThrottle(true);
        race.cars[1].SetThrottle(true);
        for (int i = 0; i < 64 * 2; i++)
            race.Tick();
        // After 128 ticks of throttle in revving, the RPM sits in the Late band, between 7000 and
        // MaxRPM.
        Assert.Equal(Car.ShiftType.Late, race.cars[0].CurrentPotentialShiftType);
        Assert.InRange(race.cars[0].RPM, 7000, race.cars[0].MaxRPM);

        // Releasing car 1's throttle for a single tick already drops its RPM below car 0's.
        race.cars[1].SetThrottle(false);
        race.Tick();
        Assert.True(race.cars[1].RPM < race.cars[0].RPM);

        // Ticks to the end of the revving period before the launch RPMs are forced.
        while (race.totalTime < race.revvingTime)
            race.Tick();
        race.cars[0].ForcePerfectStartRPM();
        race.cars[1].ForceMaxStartRPM();
        for (int i = 0; i < 64 * 4; i++)
            race.Tick();

        Assert.True(race.cars[0].HadPerfectStart());
        Assert.False(race.cars[1].HadPerfectStart());
        // position is the distance covered, so larger means ahead.
        Assert.True(race.cars[0].position > race.cars[1].position);
    }

    [Fact]
    public void FinishTimeAndSpeed_AreInterpolatedBetweenTheFramesAroundTheLine()
    {
        SimRace race = NewRace(RaceCars.Params());
        race.cars[0].SetupForAI();
        race.StartRace();
        // The cast makes the params array hold one null element, leaving the lone AI car
        // uncontrolled; a bare null would pass a null array and fail on shiftOn.Length.
        RaceCars.RunToFinish(race, (Car.ShiftType?)null);

        Car car = race.cars[0];
        // The first recorded frame past the line; the frame before it is the last one short of the
        // line.
        int after = car.carFrames.FindIndex(f => f.position > race.targetDistance);
        CarFrame before = car.carFrames[after - 1], past = car.carFrames[after];
        // p is the fraction of the last frame's distance needed to reach the line. It is used to
        // interpolate both time and speed.
        double p = (race.targetDistance - before.position).ToDouble() / (past.position - before.position).ToDouble();
        // revvingTime is subtracted because the finish time is counted from the launch, not from
        // StartRace.
        double expectedTime = before.totalTime.ToDouble() + p * (past.totalTime - before.totalTime).ToDouble() - race.revvingTime.ToDouble();
        double expectedSpeed = before.speed.ToDouble() + p * (past.speed - before.speed).ToDouble();

        // This requires the line to fall well inside a frame, so the check really tests
        // interpolation rather than a frame boundary.
        Assert.InRange(p, 0.01, 0.99);
        // GetFinishTime is in milliseconds, hence the factor 1000, with 2 ms of tolerance.
        Assert.InRange(race.GetFinishTime(0), expectedTime * 1000 - 2, expectedTime * 1000 + 2);
        Assert.InRange(race.GetFinishSpeed(0), expectedSpeed - 0.05, expectedSpeed + 0.05);
    }

    [Fact]
    public void Clone_RunsOnItsOwnWithoutMovingTheOriginal()
    {
        SimRace race = NewRace(RaceCars.Params());
        race.cars[0].SetupForAI();
        race.revvingTime = FInt.ZeroF;
        race.StartRace();
        race.Tick();

        // Cloned after one tick, while the car is in first gear with no shifts yet.
        SimRace clone = race.Clone();
        for (int i = 0; i < 64 * 8; i++)
            clone.Tick();

        // The clone moves beyond gear 2 while the original stays in gear 1 with no perfect shifts,
        // so ticking the clone shares no car state with the original.
        Assert.True(clone.cars[0].GearNum > 2);
        Assert.Equal(1, race.cars[0].GearNum);
        Assert.Equal(0, race.cars[0].GetPerfectShiftCount());
    }
}
