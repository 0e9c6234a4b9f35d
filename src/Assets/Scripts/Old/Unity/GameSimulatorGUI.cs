/*
 * A debug screen for GameSimulator. Awake and Start initialize global data in order, and the
 * simulator is created only if none was assigned. OnGUI buttons run a single AI race, simulate
 * every car, simulate from the "upgradeMap" TSV, and save to XML.
 */
using UnityEngine;
using System.Collections.Generic;
using MIVEFEN.GoogleDriveAccess;

public class GameSimulatorGUI : MonoBehaviour 
{
	public GameSimulator gameSimulator;

	public FInt test;

	public CarAIOptions aiOpts = new CarAIOptions();
	public int engineMultPercent = 100;

	public int targetTime = 10000;
	public int maxDeltaTime = 50;

	public int iterationLimit = -1;

	void Awake()
	{
		Global.Init();
	}

	void Start() 
	{
		Global.LateInit();
		// GameSimulator is serializable, so an instance set in the inspector, with its carParams,
		// is kept.
		if (gameSimulator == null)
		{
			gameSimulator = new GameSimulator();	
		}
	}

	TSVData GetUpgradeMapData()
	{
		TSVData data = TSVManager.Instance.LoadTSV("upgradeMap");

		return data;
	}

	void OnGUI()
	{
		if (GUIGrid.Button(0, 0, "SIM"))
		{
			// Setup is not called here, so carParams and raceRating (197 by default) come from the
			// serialized simulator, and the engine multiplier and AI options come from this
			// component.
			gameSimulator.ForceRefreshStats();
			gameSimulator.SimulateCompletionTime(engineMultPercent, aiOpts);

			// After the run, SimCar holds the input frames the AI produced.
			List<CarInputFrame> inputsWithPerfectStart = gameSimulator.SimCar.inputFrames;
		}
		if (GUIGrid.Button(0, 1, "SIM\nCars"))
		{
			SimulateAllCars();	
		}
		if (GUIGrid.Button(0, 2, "SIM\nUPG\nMAP"))
		{
			GameData.instance.SimulateFromData(GetUpgradeMapData());	
		}
		if (GUIGrid.Button(0, 3, "SIM\nUPG\nMAP SPECIFIC"))
		{
			GameData.instance.SimulateFromDataForCar(GetUpgradeMapData(), gameSimulator.carParams.id);
		}
		if (GUIGrid.Button(12, 0, "SIM\nUPG"))
		{
		}
		if (GUIGrid.Button(0, 6, "Save\nXML"))
		{
			GameData.SaveToXML(false);
		}
		RawManager.DrawDebugButtons(0, 7);
	}

	/// <summary>
	/// Finish times in ms for each start style, distance and upgrade level: stock or max.
	/// </summary>
	class SimResult
	{
		public string carId;
		public int perfectStartQuarterTime;
		public int lateStartQuarterTime;
		public int perfectStartQuarterMaxUpgradesTime;
		public int lateStartQuarterMaxUpgradesTime;
		public int perfectStartHalfTime;
		public int lateStartHalfTime;
		public int perfectStartHalfMaxUpgradesTime;
		public int lateStartHalfMaxUpgradesTime;
	}

	void SimulateAllCars()
	{
		List<SimResult> resultList = new List<SimResult>();
		// A perfect start versus a start at max RPM, which the late-start results use.
		CarAIOptions perfectStart = new CarAIOptions { maxRPMStart = false, perfectStart = true };
		CarAIOptions lateStart = new CarAIOptions { perfectStart = false, maxRPMStart = true };
		// Car ids are "1" to "76" as strings. Cars that are missing, or have an empty or "Car_"
		// modelId, are skipped.
		for (int i = 1; i <= 76; i++)
		{
			CarData carData = CarManager.Instance.GetCar(i.ToString());
			if (carData != null &&
			    !string.IsNullOrEmpty(carData.modelId) && carData.modelId != "Car_")
			{
				CarParams carParams = new CarParams();
				carParams.id = i.ToString();
				// Each car runs four times with stock upgrades and then four times with max
				// upgrades, on the same CarParams.
				carParams.SetUpgrades(new UpgradeVals());

				SimResult result = new SimResult();
				result.carId = carData.id;

				result.perfectStartQuarterTime = Sim(carParams, RaceDistance.Quarter, perfectStart);
				result.lateStartQuarterTime = Sim(carParams, RaceDistance.Quarter, lateStart);
				result.perfectStartHalfTime = Sim(carParams, RaceDistance.Half, perfectStart);
				result.lateStartHalfTime = Sim(carParams, RaceDistance.Half, lateStart);
				
				carParams.SetUpgrades(UpgradeVals.GetMax());
				result.perfectStartQuarterMaxUpgradesTime = Sim(carParams, RaceDistance.Quarter, perfectStart);
				result.lateStartQuarterMaxUpgradesTime = Sim(carParams, RaceDistance.Quarter, lateStart);
				result.perfectStartHalfMaxUpgradesTime = Sim(carParams, RaceDistance.Half, perfectStart);
				result.lateStartHalfMaxUpgradesTime = Sim(carParams, RaceDistance.Half, lateStart);

				resultList.Add(result);
			}
		}
		string output = string.Empty;
		foreach (SimResult result in resultList)
		{
			// One tab-separated row per car, with quarter stock, quarter max, half stock and half
			// max, each as perfect then late.
			output += 	result.carId + "\t" +
						result.perfectStartQuarterTime + "\t" + result.lateStartQuarterTime + "\t" + 
						result.perfectStartQuarterMaxUpgradesTime + "\t" + result.lateStartQuarterMaxUpgradesTime + "\t" +
						result.perfectStartHalfTime + "\t" + result.lateStartHalfTime + "\t" + 
						result.perfectStartHalfMaxUpgradesTime + "\t" + result.lateStartHalfMaxUpgradesTime + "\n";
		}
	}

	/// <summary>
	/// A fresh simulator each time, with raceRating -1 so there is no rating-based power scaling,
	/// and an engine multiplier of 100.
	/// </summary>
	int Sim(CarParams carParams, RaceDistance distance, CarAIOptions opts)
	{
		GameSimulator sim = new GameSimulator();
		sim.Setup(carParams, distance);
		return sim.SimulateCompletionTime(100, opts);
	}
}
