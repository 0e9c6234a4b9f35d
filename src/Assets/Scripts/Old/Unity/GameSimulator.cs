/*
 * Runs a silent SimRace for one car to get completion times. Setup must come first: it sets
 * carParams, raceRating and the target distance. SimulateCompletionTime resets the race and ticks
 * it until the finish or a time cap. FindBestEngineMult and FindUpgrades call that method
 * repeatedly, changing the engine multiplier or the car's upgrades between runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GameSimulator
{
	public CarParams carParams;

	private Car simCar;
	
	public float tickDelta = 0.0166f;
	public int targetTime = 15400;
	public int raceRating = 197;

	private SimRace simRace = new SimRace();

	public Car SimCar
	{
		get
		{
			return simCar;
		}
	}
	
	public void Setup(SimCarReplay replay)
	{
		Setup(CarParams.FromDescriptor(replay.carDescriptor), replay.raceDistance);
	}
	public void Setup(CarParams carParams, RaceDistance distance = RaceDistance.Quarter, int raceRating = -1)
	{
		// Quarter maps to 0.25; any other distance maps to 0.5.
		Setup(carParams, (distance == RaceDistance.Quarter ? 0.25f : 0.5f), raceRating);
	}
	public void Setup(CarParams carParams, float distance = 0.25f, int raceRating = -1)
	{
		// The default -1 turns off rating-based power scaling in SimulateCompletionTime.
		this.raceRating = raceRating;
		this.carParams = carParams;
		
		// Approximately is used because distance is a float. 0.25 gives 40234 and any other value
		// gives 80468.
		simRace.SetTargetDistanceInCentimeters(Mathf.Approximately(distance, 0.25f) ? 40234 : 80468);
		simRace.silentMode = true;
	}

	public int FindBestEngineMult()
	{
		return FindBestEngineMult(targetTime);
	}

	/// <summary>
	/// Bisects the engine multiplier between 10 and 190, assuming a higher multiplier gives a
	/// faster time. It stops when the bounds are within 1 or the time is within 2 ms of the target.
	/// The first probe is (190-10)/2+10 = 100.
	/// </summary>
	public int FindBestEngineMult(int targetTime)
	{
		int time = 0;
		int maxResult = 10;
		int maxEngine = 190;

		int bestResult = maxResult;
		int currentResult = maxResult;
		int currentEngine = maxEngine;

		int loopCounter = 0;

		while (Mathf.Abs(currentEngine - currentResult) > 1 &&
				Mathf.Abs(targetTime - time) > 2)
		{
			int middle = (currentEngine - currentResult) / 2 + (int)currentResult;
			bestResult = middle;
			time = SimulateCompletionTime(middle);
			if (time < targetTime)
				currentEngine = middle;
			else
				currentResult = middle;

			loopCounter++;
		}

		// If still more than 2 ms off, it also tries the upper bound and keeps whichever time is
		// closer.
		if (Mathf.Abs(targetTime - time) > 2)
		{
			int tmpTime = SimulateCompletionTime(currentEngine);
			if (Mathf.Abs(targetTime - tmpTime) < Mathf.Abs(targetTime - time))
			{
				bestResult = currentEngine;
				time = tmpTime;
			}

			loopCounter++;
		}

		return bestResult;
	}

	public int SimulateCompletionTime(int engineMultPercent = 100, CarAIOptions aiOptions = null)
	{
		ResetSim();
		
		int powerMultPercent = 100;
		// Scales power by the rating gap only when raceRating is positive. A boosted car's
		// percentage is then multiplied by the mechanic help percent and divided by 100.
		if (raceRating > 0)
		{
			powerMultPercent = GameUtils.GetPowerMultiplierPercent(carParams.Rating, raceRating);
		}
		if (carParams.isBoosted)
		{
			powerMultPercent = powerMultPercent * GameData.instance.mechanic.helpPowerMultiplierPercent / 100;
		}
		simRace.SetupCar(0, carParams.GetEngineParams(powerMultPercent, engineMultPercent));
		simCar = simRace.cars[0];
		simCar.logInputFrames = false;
		simCar.EnsureCarFrameListCapacity(1600);
		simCar.SetupForAI(aiOptions);
		// Revving time is divided by the step and rounded up to a whole frame, so the race starts
		// on the first frame after revving.
		FInt preRaceFrame = simRace.revvingTime / simRace.TimeStep;
		if (preRaceFrame - preRaceFrame.ToInt() != 0)
		{
			preRaceFrame += (FInt)1;
		}
		simRace.ForceTimeAndFrame(simRace.revvingTime, preRaceFrame.ToInt());
		simRace.StartRace();
		// Stops at 100 time units and returns 30000 in place of a finish time.
		FInt raceTimeLimit = (FInt)100;
		while (!simRace.IsRaceFinished() && simRace.totalTime < raceTimeLimit)
		{
			simRace.Tick();
		}

		return simRace.totalTime >= raceTimeLimit ? 30000 : simRace.GetFinishTime(0);
	}

	public UpgradeValGroup[] FindUpgrades(int targetTime, int maxDelta, int iterationLimit = -1)
	{
		int time = 0;	
		List<UpgradeValGroup> goodVals = new List<UpgradeValGroup>();
		int currentLowestValTotal = int.MaxValue;
		// 6^7 = 279936 combinations. The seven base-6 digits of i give seven upgrade values from 0
		// to 5. iterationLimit clamps this count.
		int iterationCount = 6 * 6 * 6 * 6 * 6 * 6 * 6;
		iterationCount = iterationLimit == -1 ? iterationCount : Mathf.Clamp(iterationLimit, 0, iterationCount);

		for (int i = 0; i < iterationCount; i++)
		{
			UpgradeVals upgradeVals = new UpgradeVals(
				(i) % 6,
				(i / 6) % 6,
				(i / 36) % 6,
				(i / 216) % 6,
				(i / 1296) % 6,
				(i / 7776) % 6,
				(i / 46656) % 6);
			
			// Changes carParams in place, so the last combination tried stays applied afterwards.
			carParams.SetUpgrades(upgradeVals);

			time = SimulateCompletionTime();

			// Only times strictly inside target ± maxDelta qualify. A lower upgrade total replaces
			// the list, and an equal total is added to it.
			if (time < targetTime + maxDelta && time > targetTime - maxDelta)
			{
				int upgradeValsTotal = upgradeVals.GetTotal();

				if (upgradeValsTotal < currentLowestValTotal)
				{
					currentLowestValTotal = upgradeValsTotal;
					goodVals.Clear();
					goodVals.Add(new UpgradeValGroup(upgradeVals, time));
				}
				else if (upgradeValsTotal == currentLowestValTotal)
				{
					goodVals.Add(new UpgradeValGroup(upgradeVals, time));
				}
			}
		}

		return goodVals.ToArray();
	}
	
	void ResetSim()
	{
		simRace.ResetRace();
	}

	public void ForceRefreshStats()
	{
		carParams.Refresh();
	}

	public class UpgradeValGroup
	{
		public UpgradeVals vals;
		public int time;

		public UpgradeValGroup(UpgradeVals vals, int time)
		{
			this.vals = vals;
			this.time = time;
		}
		
		public override string ToString()
		{
			return string.Format("[UpgradeValGroup: vals={0}, time={1}]", vals, time);
		}
	}
}
