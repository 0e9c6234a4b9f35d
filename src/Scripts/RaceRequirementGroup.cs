using System;

using UnityEngine;

[Serializable]
public class RaceRequirementGroup
{
    /// <summary>
    /// carParams and carData are accepted but never read here; requirements come from raceData
    /// alone.
    /// </summary>
    public RaceRequirementGroup(RaceData raceData, CarParams carParams, CarData carData)
    {
        this.raceData = raceData;

        //Check tier requirement
        if (!string.IsNullOrEmpty(raceData.allowedTiers))
        {
            // allowedTiers stays null when the race has no tier string, so any read of it must
            // first check tierRequired.
            allowedTiers = Helper.ParseStringToIntArray(raceData.allowedTiers, ';');
            tierRequired = true;
        }

        //Check for specific car requirement
        if (raceData is LimitedRaceData)
        {
            LimitedRaceData limitedRaceData = raceData as LimitedRaceData;

            carRequired = limitedRaceData.requiredCarId;
        }
        
        //Check for rating requirement
        if (raceData is ModifiedRaceData)
        {
            ModifiedRaceData modifiedRaceData = raceData as ModifiedRaceData;

            ratingRequired = modifiedRaceData.maxRating;
        }
    }

    /// <summary>
    /// Gets the highest allowed tier that can be driven in this race. Assumes that the tier requirement is active.
    /// </summary>
    public int GetHighestAllowedTier()
    {
        // Without a tier requirement this returns 5. Otherwise it returns the last parsed entry,
        // which is the highest only if the tier string is in ascending order.
        return (!tierRequired) ? 5 : allowedTiers[allowedTiers.Length - 1];
    }

    /// <summary>
    /// Checks if a tier is allowed by this requirement set.
    /// </summary>
    public bool IsTierAllowed(int tier)
    {
        // With no tier requirement every tier passes, and allowedTiers is never touched.
        if (!tierRequired)
        {
            return true;
        }

        bool allowed = false;
        
        for (int i = 0; i < allowedTiers.Length; i++)
        {
            if (allowedTiers[i] == tier) { allowed = true; break; }
        }

        return allowed;
    }
    
    public RaceData raceData;
    public bool tierRequired;
    public int[] allowedTiers;
    public string carRequired;
    public int? ratingRequired;
}
