/*
 * Describes the engine for one upgrade level as a list of gears, each with speed thresholds for
 * shift timing and an RPM range, laid out for XML serialization through the attributes. Each
 * gear's RPM getters turn one of its speed thresholds into an RPM by placing it within minSpeed to
 * maxSpeed and interpolating between minRPM and maxRPM in FInt arithmetic.
 */
using System;
using Extensions.Printables;

[Serializable]
public class EngineProfile
{
	/// <summary>
	/// One gear; earlySpeed, goodSpeed, perfectSpeed and overSpeed are the speeds whose RPMs the
	/// getters below report.
	/// </summary>
	[Serializable]
	public class GearData
	{
		[System.Xml.Serialization.XmlAttribute("num")]
		public int gear;

		public int minSpeed;

		public int earlySpeed;

		public int goodSpeed;

		public int perfectSpeed;

		public int overSpeed;

		public int maxSpeed;

		public int minRPM;

		public int maxRPM;

		public int EarlyRPM
		{
			get
			{
				return this.GetRPM(this.earlySpeed);
			}
		}

		public int GoodRPM
		{
			get
			{
				return this.GetRPM(this.goodSpeed);
			}
		}

		public int PerfectRPM
		{
			get
			{
				return this.GetRPM(this.perfectSpeed);
			}
		}

		public int OverRPM
		{
			get
			{
				return this.GetRPM(this.overSpeed);
			}
		}

		public GearData()
		{
		}

		public GearData(int gear, int minSpeed, int maxSpeed)
		{
			this.gear = gear;
			this.minSpeed = minSpeed;
			this.maxSpeed = maxSpeed;
		}

		/// <summary>
		/// Copies every field, giving an independent gear with the same values.
		/// </summary>
		public GearData(EngineProfile.GearData gearData)
		{
			this.gear = gearData.gear;
			this.minSpeed = gearData.minSpeed;
			this.earlySpeed = gearData.earlySpeed;
			this.goodSpeed = gearData.goodSpeed;
			this.perfectSpeed = gearData.perfectSpeed;
			this.overSpeed = gearData.overSpeed;
			this.maxSpeed = gearData.maxSpeed;
			this.minRPM = gearData.minRPM;
			this.maxRPM = gearData.maxRPM;
		}

		private int GetRPM(int targetSpeed)
		{
			return this.GetRPM(this.minRPM, this.maxRPM, this.minSpeed, this.maxSpeed, targetSpeed);
		}

		/// <summary>
		/// Example: minRPM 1000, maxRPM 7000, minSpeed 0, maxSpeed 30 and target 15 give 4000; a
		/// target outside the speed range is clamped to minRPM or maxRPM.
		/// </summary>
		private int GetRPM(int minRpm, int maxRpm, int minSpeed, int maxSpeed, int targetSpeed)
		{
			return MathFInt.Lerp((FInt)minRpm, (FInt)maxRpm, MathFInt.ClampedILerp((FInt)targetSpeed, (FInt)minSpeed, (FInt)maxSpeed)).ToInt();
		}

		public override string ToString()
		{
			return string.Format("[GearData: gear={0}, minSpeed={1}, earlySpeed={2}, goodSpeed={3}, perfectSpeed={4}, overSpeed={5}, maxSpeed={6}, minRPM={7}, maxRPM={8}]", new object[]
			{
				this.gear,
				this.minSpeed,
				this.earlySpeed,
				this.goodSpeed,
				this.perfectSpeed,
				this.overSpeed,
				this.maxSpeed,
				this.minRPM,
				this.maxRPM
			});
		}
	}

	[System.Xml.Serialization.XmlAttribute("upgradeLevel")]
	public int upgradeLevel;

	/// <summary>
	/// Defaults: six gears numbered 0 to 5, all starting at speed 0; thresholds and RPMs stay 0, so
	/// the RPM getters return 0 until data is loaded.
	/// </summary>
	[System.Xml.Serialization.XmlArrayItem("gear")]
	public EngineProfile.GearData[] gearData = new EngineProfile.GearData[]
	{
		new EngineProfile.GearData(0, 0, 29),
		new EngineProfile.GearData(1, 0, 29),
		new EngineProfile.GearData(2, 0, 45),
		new EngineProfile.GearData(3, 0, 68),
		new EngineProfile.GearData(4, 0, 93),
		new EngineProfile.GearData(5, 0, 120)
	};

	/// <summary>
	/// Counts gear 0 as well, so the default array gives 6.
	/// </summary>
	public int GearCount
	{
		get
		{
			return this.gearData.Length;
		}
	}

	public override string ToString()
	{
		return string.Format("[EngineProfile: gearData={0}]", new object[]
		{
			this.gearData.ToPrintableString<EngineProfile.GearData>()
		});
	}
}
