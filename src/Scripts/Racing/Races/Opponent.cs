/// <summary>
/// Describes a race opponent: a saved rating, car and engine percentage, plus unsaved color, decal,
/// fallback name and replay or multiplayer data. The refresh methods fill the unsaved fields from
/// the car or from a random name list. The stats and engine methods remove part of the car's base
/// power according to baseEngineMultPercent. An AI opponent's rating also adds a power multiplier,
/// unless the opponent uses a replay. Clone gives the copy its own carParams, so tuning one copy
/// leaves the other alone.
/// </summary>
[System.Serializable]
public class Opponent
{
    public int rating;
    public CarParams carParams;
    public int baseEngineMultPercent = 100;

    [System.ComponentModel.DefaultValue("")]
    public string name = string.Empty;

    [System.Xml.Serialization.XmlIgnore]
    public CarColorPreset currentColor;

    [System.Xml.Serialization.XmlIgnore]
    public string currentDecal;

    [System.Xml.Serialization.XmlIgnore] 
    public string currentName;

    /// <summary>
    /// The saved name wins, and currentName is used only when name is null or empty, so unnamed
    /// opponents need RefreshName first.
    /// </summary>
    public string Name => string.IsNullOrEmpty(name) ? this.currentName : name;

    [System.Xml.Serialization.XmlIgnore]
    // these are used for MP
    public string multiPlayerId;
    [System.Xml.Serialization.XmlIgnore]
    public string multiplayerAvatarUrl;

    [System.Xml.Serialization.XmlIgnore]
    public bool useReplay;
    [System.Xml.Serialization.XmlIgnore]
    public CarInputFrame[] replayInputFrames;

    // Opponent-specific methods (as opposed to CarParams)    
    public void RefreshColor()
    {
        this.currentColor = this.carParams.GetColor();
    }

    public void RefreshDecal()
    {
        this.currentDecal = this.carParams.GetDecalId();
    }
    public void RefreshName()
    {
        this.currentName = GameData.instance.opponentNames.GetRandom();
    }

    public StatGroup GetStats()
    {
        CarData carData = CarManager.Instance.GetCar(this.carParams.id);
        StatGroup stats = this.carParams.Stats;
        // Worked example: base power 200 with baseEngineMultPercent 80 removes 200*20/100 = 40,
        // and at 100 nothing is removed; integer division truncates.
        int powerBeforeEngineMult = carData.stats.power * (100 - this.baseEngineMultPercent) / 100;
        stats.power -= powerBeforeEngineMult;
        return stats;
    }

    public StatGroup GetStats(UpgradeVals upgradeLevelsOverride)
    {
        CarData carData = CarManager.Instance.GetCar(this.carParams.id);
        // The upgraded stats come from the override levels rather than carParams, but the power
        // cut still uses the car's base power.
        StatGroup stats = carData.GetUpgradedStats(upgradeLevelsOverride);
        int powerBeforeEngineMult = carData.stats.power * (100 - this.baseEngineMultPercent) / 100;
        stats.power -= powerBeforeEngineMult;
        return stats;
    }

    public CarParams GetCarParams()
    {
        CarParams car = this.carParams.Clone();
        car.baseEngineMultPercent = this.baseEngineMultPercent;
        car.powerMultPercent = this.GetPowerMultiplierPercent();
        return car;
    }

    public CarEngineParams GetEngineParams()
    {
        return this.carParams.GetEngineParams(GetPowerMultiplierPercent(), baseEngineMultPercent);
    }

    /// <summary>
    /// A rating of zero or less also yields 100, the same as a replay opponent.
    /// </summary>
    public int GetPowerMultiplierPercent()
    {
        // Only apply the "tuning" multiplier when racing against an AI. In race vs another human the rating no longer relevant
        if (this.rating > 0 && !this.useReplay)
        {
            return GameUtils.GetPowerMultiplierPercent(this.carParams.Rating, this.rating);
        }

        return 100; // No power-up multiplier set for a human opponent
    }

    public int GetCarTier()
    {
        return CarManager.Instance.GetCar(carParams.id).tier;
    }

    public Opponent Clone()
    {
        // MemberwiseClone shares reference fields such as replayInputFrames; only carParams is
        // cloned again.
        Opponent opponent = MemberwiseClone() as Opponent;
        if (opponent.carParams != null)
            opponent.carParams = opponent.carParams.Clone();
        return opponent;
    }

    public override string ToString()
    {
        return string.Format("[Opponent: rating={0}, carParams={1}, baseEngineMultiplier={2}, currentColor={3}, currentDecal={4}, currentName={5}]", rating, carParams, baseEngineMultPercent, currentColor, currentDecal, currentName);
    }
}
