using System;
using System.Xml.Serialization;
using System.ComponentModel;


[Serializable]
public class RaceData
{
    public int fuelCost = 1;

    public RaceDistance distance;

    [XmlIgnore]
    public virtual int DifficultyRating => this.opponent != null ? this.opponent.rating : 0;

    public Opponent opponent = new Opponent();

    [DefaultValue("")]
    public string nameId = string.Empty;

    [DefaultValue("")]
    public string descriptionId = string.Empty;

    public Reward winReward;
    public Reward loseReward;

    private string defaultNameId;
    private string defaultDescId;

    [XmlIgnore]
    public int Tier { get; set; }

    public string allowedTiers;

    /// <summary>
    /// An explicit id wins. An empty one falls back to the group default from SetDefaultStrings,
    /// which is null before Setup runs.
    /// </summary>
    public string NameId => string.IsNullOrEmpty(nameId) ? this.defaultNameId : this.nameId;

    public string DescriptionId => string.IsNullOrEmpty(descriptionId) ? this.defaultDescId : this.descriptionId;
    
    [DefaultValue(null)]
    public string customRewards;

    public RaceData()
    {
    }
    
    /// <summary>
    /// No allowedTiers means every tier is allowed. Otherwise the tier text is looked up with
    /// string Contains on the list.
    /// </summary>
    public bool IsTierAllowed(string tier) => string.IsNullOrEmpty(allowedTiers) || allowedTiers.Contains(tier);

    public virtual bool IsCarValid(CarParams carParams)
    {
        CarData carData = CarManager.Instance.GetCar(carParams.id);
        return this.IsTierAllowed(carData.tier.ToString());
    }

    /// <summary>
    /// The highest allowed car tier can be used to extrapolate the maximum energy pill tier able to be used for this race.
    /// This is *NOT* the car tier of the opponent car!
    /// </summary>
    public virtual int GetHighestAllowedCarTier()
    {
        // Try and parse the semicolon delimited "allowed tiers" property.
        if (!string.IsNullOrEmpty(this.allowedTiers))
        {
            // The list is semicolon separated, for example "2;4;3" gives 4.
            int[] tiers = Helper.ParseStringToIntArray(this.allowedTiers, ';');

            // Find max tier in array. Can't just take the last number in the list because there is no guarantee that the array is ordered.
            int maxTier = tiers[0];
            for (int i = 0; i < tiers.Length; ++i)
            {
                if (tiers[i] > maxTier)
                {
                    maxTier = tiers[i];
                }
            }

            return maxTier;
        }
        else
        {
            // Tier 5 is the default
            return 5;
        }
    }

    public virtual Opponent GetOpponent()
    {
        return this.opponent;
    }

    public void SetDefaultStrings(string nameId, string descId)
    {
        this.defaultNameId = nameId;
        this.defaultDescId = descId;
    }

    public virtual RaceVariant Variant => RaceVariant.Influence;

    public RaceData Clone()
    {
        RaceData raceData = base.MemberwiseClone() as RaceData;
        // The opponent is copied deeply so edits to the clone's opponent do not reach this race.
        raceData.opponent = raceData.opponent.Clone();
        return raceData;
    }

    public T Clone<T>() where T : RaceData
    {
        T t = base.MemberwiseClone() as T;
        if (t.opponent != null)
        {
            // this.opponent is the same reference the shallow copy holds, so the clone gets its
            // own copy.
            t.opponent = this.opponent.Clone();
        }
        return t;
    }

    public override string ToString()
    {
        return $"[RaceData: distance={this.distance}, Tier={this.Tier}, Variant={this.Variant}]";
    }

    public int idealStartCashBonus;
    public int idealShiftCashBonus;
    public int targetTime;

    /// <summary>
    /// Null means no override, and with DefaultValue(null) it is left out of the XML.
    /// </summary>
    [DefaultValue(null)]
    public int? mapTierOverride;
}
