/*
 * Extends an upgrade level with per-gear RPM thresholds stored as XML attributes, and hands them
 * to callers as a jagged integer array indexed by row.
 */
using System;
using System.Xml.Serialization;

	[Serializable]
	public class GearboxUpgrade : Upgrade 
	{

		[Serializable]
		public class Threshold
		{
			[XmlAttribute("num")]
			public int gear;

			[XmlAttribute("min")]
			public int minRPM;

			[XmlAttribute("good")]
			public int goodRPM;

			[XmlAttribute("perfect")]
			public int perfectRPM;

			[XmlAttribute("maxPerfect")]
			public int maxPerfectRPM;

			public Threshold (int gear, int minRPM, int goodRPM, int perfectRPM, int maxPerfectRPM)
			{
				this.gear = gear;
				this.minRPM = minRPM;
				this.goodRPM = goodRPM;
				this.perfectRPM = perfectRPM;
				this.maxPerfectRPM = maxPerfectRPM;
			}

			public Threshold() {}

			/// <summary>
			/// Columns in order: min, good, perfect, max-perfect RPM; the gear number is left out.
			/// </summary>
			public int[] GetArray()
			{
				return new int[] {minRPM, goodRPM, perfectRPM, maxPerfectRPM};
			}
		}

		[XmlArrayItem("gear")]
		public Threshold[] gearThresholds = new Threshold[] {
			new Threshold(0, 4500, 5000, 5500, 6000),
			new Threshold(1, 4700, 5200, 5700, 5900),
			new Threshold(2, 4900, 5400, 5600, 5800),
			new Threshold(3, 5100, 5600, 5800, 6000),
			new Threshold(4, 5700, 6200, 6400, 6600),
			new Threshold(5, 5900, 6400, 6600, 7000)
		};
		
		public GearboxUpgrade () : base() {}

		public int[][] GetThresholds()
		{
			// Row i comes from gearThresholds[i], in array order rather than by the gear number.
			int[][] thresholds = new int[gearThresholds.Length][];
			for (int i = 0; i < thresholds.Length; i++) {
				thresholds[i] = gearThresholds[i].GetArray();
			}
			return thresholds;
		}
	}
