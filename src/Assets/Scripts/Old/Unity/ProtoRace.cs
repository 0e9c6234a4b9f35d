/*
 * A prototype scene that races two AI cars from debugRaceAsset. The Start coroutine initializes
 * over several frames and then sets the initialized flag that Update waits for. Update turns real
 * frame time into whole fixed simulation steps and moves mock transforms to match car positions.
 * OnGUI starts, pauses, steps and resets the race and shows timings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ProtoRace : MonoBehaviour
{
	public DebugRaceAsset debugRaceAsset;

	[SerializeField]
	private SimRace simRace = new SimRace();
	public bool autoRace = false;
	private bool paused = false;
	private FInt autoRaceTime;

	public Transform startObject;
	public Transform quarterObject;
	public Transform halfObject;

	public Transform[] carMocks;


	private bool initialized = false;

	public FInt rawr;
	public long rawr2;
	public GameObject testPrimitive;
	
	IEnumerator Start()
	{
		Global.Init();
		// Init and LateInit run on separate frames.
		yield return null;

		Global.LateInit();
		yield return null;

		// The asset is refreshed for the race timestep before engine params are read from it.
		debugRaceAsset.RefreshForRaceTimestep(simRace.TimeStep);

		simRace.SetupCars(new CarEngineParams[]
		                  {
			debugRaceAsset.playerCarParams.GetEngineParams(),
			debugRaceAsset.opponent.GetEngineParams()
		});
		simRace.SetAllAI();
		simRace.revvingTime = (FInt)3;
		initialized = true;


		FInt fint = (FInt)0x4000000;
		yield return null;
	}

	ulong IntToULong(int val)
	{
		ulong ret = (ulong)val;
		// The cast sign-extends, so the mask keeps only the low 32 bits: -1 becomes 4294967295,
		// not all ones.
		ret = ret & 0x00000000FFFFFFFFu;
		return ret;
	}

	string IntToBinaryString(int intVal)
	{
		return Convert.ToString(intVal, 2).PadLeft(32,'0');
	}

	string LongToBinaryString(long longVal)
	{
		return Convert.ToString(longVal, 2).PadLeft(64,'0');
	}

	/// <summary>
	/// Builds the bits by repeated division by 2, then pads to 64. An input of 0 gives 64 zeros.
	/// </summary>
	string UlongToBinaryString(ulong ulongVal)
	{
		string ret =  string.Empty;
		
		while (ulongVal > 0)
		{
			ulong rem = ulongVal % 2;
			ulongVal /= 2;
			ret = rem.ToString() + ret;
		}
		
		return ret.PadLeft(64,'0');
	}

	void TestSin()
	{
		double[] table = new double[2*90+1];
		for (int i = 0; i <= 180; i++)
		{
			// The double table covers 0 to 90 degrees in 181 steps. The FInt angles below are
			// i/180×360 and are passed to MathFInt.Sin as they are.
			table[i] = Math.Sin((i/180.0)*90.0 * Mathf.Deg2Rad);
		}

		FInt[] fII = new FInt[2 * 90 + 1];
		for (int i = 0; i <= 180; i++)
		{
			FInt ang = ((FInt)i / 180) * 360;

			fII[i] = MathFInt.Sin(ang);
		}

	}

	void StartRace()
	{
		autoRace = true;
		simRace.revvingTime = FInt.Create(3.0);
		simRace.StartRace();
	}

	/// <summary>
	/// With zero revving time and paused set, the race advances only through the step buttons.
	/// </summary>
	void StartRacePaused()
	{
		autoRace = true;
		simRace.revvingTime = FInt.ZeroF;
		simRace.StartRace();
		paused = true;
	}

	void Reset()
	{
		simRace.ResetRace();
		autoRace = false;
		autoRaceTime = FInt.ZeroF;
		paused = false;
	}

	void Update () 
	{
		if (!initialized)
		{
			return;
		}

		// No steps are taken or cars moved while the timestep is invalid.
		if (!simRace.IsTimestepValid())
		{
			return;
		}
		if (autoRace && !paused)
		{
			autoRaceTime += FInt.Create(Time.deltaTime);
		
			// Only whole steps are run; the leftover time carries into the next frame.
			while (autoRaceTime >= simRace.TimeStep)
			{
				autoRaceTime -= simRace.TimeStep;
				simRace.Tick();
			}
		}

		RefreshCars();
	}

	void RefreshCars()
	{
		for (int i = 0; i < simRace.cars.Length; i++)
		{
			Car car = simRace.cars[i];
			// carMocks needs at least as many entries as there are sim cars.
			Transform carObj = carMocks[i];
			
			float pos = car.position.ToFloat();

			// Position becomes a fraction of 804.5, unclamped, so 402.25 gives 0.5. That fraction
			// places the mock between the start and half objects.
			pos = UnclampedILerp(0, 804.5f, pos);
			pos = Helper.ULerp(startObject.position.x, halfObject.position.x, pos);
			
			carObj.SetLocalPositionX(pos);
		}
	}
	
	float UnclampedILerp(float from, float to, float val)
	{
		float ret = val - from;
		
		ret /= (to - from);
		
		return ret;
	}

	void OnGUI()
	{
		FInt revDelta;
		if (autoRace)
		{
			if (GUIGrid.Button(0, 0, paused ? "Resume" : "Pause"))
			{
				paused = !paused;
			}

			if (GUIGrid.Button(1, 0, "Play 1 frame"))
			{
				simRace.Tick();
				// Manual steps move the accumulator to the race's total time.
				autoRaceTime = simRace.totalTime;
			}
			if (GUIGrid.Button(2, 0, "Play 10 frames"))
			{
				for (int i = 0; i < 10; i++)
				{
					simRace.Tick();
				}
				autoRaceTime = simRace.totalTime;
			}
		}
		else
		{
			if (GUIGrid.Button(0, 0, "Start"))
			{
				StartRace();
			}
			if (GUIGrid.Button(1, 0, "StartPaused"))
			{
				StartRacePaused();
			}
		}
		if (GUIGrid.Button(5, 0, "Reset"))
		{
			Reset();
		}

		// A negative value means revving is over and is shown as 0.
		revDelta = simRace.revvingTime - simRace.totalTime;
		GUIGrid.Box(0, 1, "Time to rev:\n" + (revDelta >= 0 ? revDelta.ToDouble().ToString("f3"): "0"));
		GUIGrid.Box(1, 1, "Race time:\n" + simRace.totalTime.ToDouble().ToString("f3"));
		for (int i = 0; i < simRace.cars.Length; i++)
		{
			// Finish time in ms shown as seconds with three decimals, or "-" until the car
			// finishes.
			GUIGrid.Box(2 + i, 1, "Car " + (i + 1) + " time:\n" + (simRace.IsRacerFinished(i) ? (simRace.GetFinishTime(i) / 1000.0).ToString("f3") : "-"));
		}
	}

	string GetTag()
	{
		return "[ProtoRace] ";
	}
}
