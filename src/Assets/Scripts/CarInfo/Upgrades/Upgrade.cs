/*
 * Defines one purchasable upgrade level with its price, stat change and delivery data, and a group
 * that holds a type's levels in index order.
 */
using UnityEngine;
using System.Xml.Serialization;

	[System.Serializable]
	[XmlType("upgrade")]
	public class Upgrade
	{
		[XmlAttribute("level")]
		public int level;
		public Price price;
	
		public StatGroup statChange;

		public int		rankModifier;
		public int		deliveryDelay;

		public int 	deliverySkipCost;
        public int xp;
        public string description = "upgrade_stock";

		public Upgrade() {

		}

		/// <summary>
		/// A zero or negative delay means the level is fitted at once.
		/// </summary>
		public bool HasDelivery()
		{
			return deliveryDelay > 0;
		}
	}
	
	[System.Serializable]
	[XmlType("upgradeGroup")]
	public class UpgradeGroup
	{
		[XmlAttribute("type")]
		public UpgradeType 	type;

		public Upgrade[] upgrades = new Upgrade[0];

		public UpgradeGroup() {
			type = UpgradeType.Engine;
		}

		public UpgradeGroup(UpgradeType type) {
			this.type = type;
		}

		public StatGroup DifferenceBetween(int startLevel, int endLevel)
		{
			if (startLevel == endLevel) return new StatGroup();

			// Going up from 1 to 3 adds the changes of levels 2 and 3; going down from 3 to 1
			// subtracts those of levels 3 and 2.
			int dir = startLevel - endLevel > 0 ? -1 : 1;
			int start = dir < 0 ? startLevel : startLevel + dir;
			if (dir < 0) endLevel -= dir;
			StatGroup diff = new StatGroup();
			for (; start != endLevel + dir; start += dir) {
				diff += upgrades [start].statChange * dir;
			}
			return diff;

		}
	}
