/*
 * Drives the four stat rows and the optional rating display of a car view. SetBoundsForTier loads
 * per-tier bar ranges from a fixed table, and it should run before values are set because each
 * row's fill uses its current min and max. Set with one StatGroup shows plain values; Set with a
 * change calls each row's two-argument Set. The rating methods pass through only when
 * ratingDisplay is assigned.
 */
using UnityEngine;

public class StatDisplayGroup : MonoBehaviour {

	public StatDisplay power,
						weight,
						grip,
						gearbox;

    /// <summary>
    /// One entry per tier, with arguments in constructor order: power, weight, grip, gearbox, each
    /// as min then max. Tier 1 is index 0.
    /// </summary>
    StatDisplayBounds[] bounds = new StatDisplayBounds[5] { 
        new StatDisplayBounds(220, 390, 2250, 4000, 2250, 13000, 0, 550),
        new StatDisplayBounds(280, 515, 2250, 3500, 2800, 13000, 0, 690),
        new StatDisplayBounds(435, 740, 2100, 3600, 3800, 16000, 150, 690),
        new StatDisplayBounds(590, 920, 2300, 4000, 6900, 27000, 100, 690),
        new StatDisplayBounds(950, 2050, 2300, 4000, 11000, 93230, 0, 700) };

	private class StatDisplayBounds {		
		/// <summary>
		/// The field initializers are replaced by the constructor, which is the only one and sets
		/// all eight fields.
		/// </summary>
		public int powerMin = 181;
		public int powerMax = 1350;
		public int weightMin = 1300;
		public int weightMax = 6063;
		public int gripMin = 3174;
		public int gripMax = 11950;
		public int gearboxMin = 50;
		public int gearboxMax = 520;

		public StatDisplayBounds (int powerMin, int powerMax, int weightMin, int weightMax, int gripMin, int gripMax, int gearboxMin, int gearboxMax) {
			this.powerMin = powerMin;
			this.powerMax = powerMax;
			this.weightMin = weightMin;
			this.weightMax = weightMax;
			this.gripMin = gripMin;
			this.gripMax = gripMax;
			this.gearboxMin = gearboxMin;
			this.gearboxMax = gearboxMax;
		}
	}

	public void SetBoundsForTier(int tier) {
		// Tiers past the end of the table are skipped and leave the earlier bounds in place; tier
		// must be at least 1.
		if(tier - 1 >= bounds.Length) {
			return;
		}
		StatDisplayBounds bdx = bounds[tier - 1];
		power.SetBounds(bdx.powerMin, bdx.powerMax);
		weight.SetBounds(bdx.weightMin, bdx.weightMax);
		grip.SetBounds(bdx.gripMin, bdx.gripMax);
		gearbox.SetBounds(bdx.gearboxMin, bdx.gearboxMax);
	}

	public RatingDisplay ratingDisplay;

	public void Set(StatGroup current) {
		power.Set(current.power);
		weight.Set(current.weight);
		grip.Set(current.grip);
		gearbox.Set(current.gearbox);
	}

	/// <summary>
	/// The change shows only on rows that are ChangeableStatDisplay, because the base class ignores
	/// it.
	/// </summary>
	public void Set(StatGroup current, StatGroup change) {
        power.Set(current.power, change.power);
		weight.Set(current.weight, change.weight);
		grip.Set(current.grip, change.grip);
		gearbox.Set(current.gearbox, change.gearbox);
	}

	public void SetRating(int rating) {
		if(ratingDisplay) {
			ratingDisplay.Set(rating);
		}
	}

	public void SetRating(int oldRating, int newRating) {
		if(ratingDisplay) {
			ratingDisplay.Set(oldRating, newRating);
		}
	}

	public void SetRatingAnimated(int ratingFrom, int ratingTo) {
		if(ratingDisplay) {
			ratingDisplay.SetAnimated(ratingFrom, ratingTo);
		}
	}

	public void SetRatingAnimated(int ratingFrom, int ratingTo, int ratingNew) {
		if(ratingDisplay) {
			ratingDisplay.SetAnimated(ratingFrom, ratingTo, ratingNew);
		}
	}

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }
}
