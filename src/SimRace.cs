/*
 * Runs a fixed-timestep race simulation over an array of cars, moving from NotStarted through an
 * optional Revving phase into Racing. Callers set up the cars, call StartRace, then call Tick
 * repeatedly; each tick advances every car by timeStep and then adds it to totalTime. Results come
 * from each car's recorded frames, interpolating between the two frames around the target
 * distance, and times are reported in milliseconds counted from the end of revving.
 */
using UnityEngine;
using System;

[Serializable]
public class SimRace {
	private FInt timeStep = GameUtils.SimRaceTimestep;
	public FInt TimeStep {
		get {
			return timeStep;
		}
	}
	public FInt totalTime;
	public FInt revvingTime = (FInt) 3;
    private bool revsStarted;
    public SimRace.Phase phase;
	/// <summary>
	/// 40234 / 100 gives 402.34, the same centimeter-to-unit scale that
	/// SetTargetDistanceInCentimeters uses.
	/// </summary>
	public FInt targetDistance = (FInt) 40234 / 100;

	public Car[] cars = new Car[0];

    public bool silentMode = false;


	public void SetupCar(int index, CarEngineParams carDef) {
		if (cars == null) {
			cars = new Car[index + 1];
		}

		// Array.Resize keeps existing cars; any new slots below index stay null until they are set
		// up.
		if (cars.Length <= index) {
			Array.Resize(ref cars, index + 1);
		}

		Car c = new Car();
        if (silentMode)
        {
            c.loggingEnabled = false;
        }
		c.index = index;
		c.Setup(carDef);
		c.Reset();

		cars[index] = c;
	}

	public void SetupCars(CarEngineParams[] carDefs) {
		// Replaces the whole array, discarding any cars set up earlier.
		cars = new Car[carDefs.Length];


		for (int j = 0; j < carDefs.Length; j++) {
			var def = carDefs[j];

			Car c = new Car();
            if (silentMode)
            {
                c.loggingEnabled = false;
            }
            c.index = j;
			c.Setup(def);
			c.Reset();

			cars[j] = c;
		}
	}

	public void StartRace() {
		if (revvingTime > FInt.ZeroF) {
			StartRevvingPhase();
		} else {
			StartRacePhase();
		}
	}
	private void StartRevvingPhase() {
        phase = Phase.Revving;
		foreach (var c in cars) {
			c.RevvingStarted();
		}
	}
	private void StartRacePhase() {
		phase = Phase.Racing;
		foreach (var c in cars) {
			c.RaceStarted(totalTime);
		}
    }

	public void ResetRace() {
		foreach (var c in cars) {
			c.Reset();
		}
        this.totalTime = FInt.ZeroF;
	}

    public void SetAllAI() {
        foreach (var c in cars) {
            c.SetupForAI(null);
        }
    }

	public void Tick() {
        if (phase == Phase.NotStarted) {
            return;
        }

        // The switch happens before the cars tick, so they receive RaceStarted with the same
        // totalTime as their first racing tick.
        if (phase == Phase.Revving && this.totalTime >= this.revvingTime) {
            StartRacePhase();
        }
        foreach (var c in cars) {
			c.Tick(this.timeStep, this.totalTime);
		}
        // Time advances after the cars tick, so each car sees the time at the start of its step.
        totalTime += this.timeStep;
	}

    public bool IsRacerFinished(int racerIndex) {
        return cars[racerIndex].position >= this.targetDistance;
    }

    public bool IsRaceFinished() {
        for (int j = 0; j < this.cars.Length; j++) {
            if (!this.IsRacerFinished(j)) {
                return false;
            }
        }
        return true;
    }

    public float GetFinishSpeed(int racerIndex) {
        if (!IsRacerFinished(racerIndex)) {
            return 0;
        }
        var car = this.cars[racerIndex];
        if (car.carFrames.Count == 0) {
            return 0;
        }

        int i = car.carFrames.FindIndex(f => f.position > targetDistance);
        // FindIndex returns -1 when no frame has passed the target and 0 when the first frame
        // already has; neither has an earlier frame to interpolate from, so both give 0.
        if (i <= 0) {
            return 0;
        }

        var f1 = car.carFrames[i];
        var f2 = car.carFrames[i - 1];
        // p, computed from the target between the two frame positions, weights the speed
        // interpolation so the result falls between ticks.
        FInt p = MathFInt.ClampedILerp(targetDistance, f2.position, f1.position);
        return MathFInt.Lerp(f2.speed, f1.speed, p).ToFloat();
    }

    public Int32 GetRaceTime() {
        // Revving time is excluded and results during revving clamp to 0; for example, totalTime
        // 5.5 with revvingTime 3 gives 2500.
        return Mathf.Max(((totalTime - revvingTime) * 1000).ToInt(), 0);
    }

    public Int32 GetRaceTime(FInt additionalTime) {
        return Mathf.Max(((totalTime + additionalTime - revvingTime) * 1000).ToInt(), 0);
    }

    public Int32 GetTimeToSpeed(int racerIndex, FInt speed) {
        var car = this.cars[racerIndex];
        int i = car.carFrames.FindIndex(f => f.speed >= speed);
        // A speed already reached in the first frame gives 0, the same as a speed never reached.
        if (i <= 0) {
            return 0;
        }

        FInt t = car.carFrames[i].totalTime - revvingTime;
        return (t * 1000).ToInt();
    }

    public Int32 GetFinishTime(int racerIndex) {
        if (!IsRacerFinished(racerIndex)) {
            return 0;
        }
        var car = this.cars[racerIndex];
        if (car.carFrames.Count == 0) {
            return 0;
        }

        int i = car.carFrames.FindIndex(f => f.position > targetDistance);
        if (i <= 0) {
            return 0;
        }

        var f1 = car.carFrames[i];
        var f2 = car.carFrames[i - 1];
        FInt p = MathFInt.ClampedILerp(targetDistance, f2.position, f1.position);
        // The same interpolation weight is applied to the frame times, giving a finish time
        // between ticks.
        FInt t = MathFInt.Lerp(f2.totalTime, f1.totalTime, p) - revvingTime;

		return (t * 1000).ToInt();
    }

    public void SetTargetDistanceInCentimeters(int distanceInCm) {
        this.targetDistance = (FInt) distanceInCm/100;
    }

    public bool IsTimestepValid() {
        // The step must be strictly between 0 and 1.
        return (this.timeStep > 0 && this.timeStep < 1);
    }

    /*
     * This is done when we want to force both races in sync
     */
    public void ForceTimeAndFrame(FInt totalTime, int framesPlayed) {
        // Overwrites the clock and each car's frame count directly, without ticking.
        this.totalTime = totalTime;
        foreach (var car in this.cars) {
            car.framesPlayed = framesPlayed;
        }
    }
    

    public enum Phase {
        NotStarted = 0,
        Revving,
        Racing,
    }
    


    public SimRace Clone() {
        SimRace r = (SimRace)this.MemberwiseClone();
        // MemberwiseClone shares the cars array, so it is replaced with per-car clones, letting
        // the copy tick without touching this race's cars.
        r.cars = new Car[r.cars.Length];
        for(int i = 0; i < r.cars.Length; ++i) {
            r.cars[i] = this.cars[i].Clone();
        }
        return r;
    }
}
