/// <summary>
/// Holds one car's setup (car id, upgrade levels, sub-parts, color, decal, part group, power
/// percentages and boost flag) and derives what the race code needs from it. Stats and Rating are
/// computed lazily by Refresh from the car data that CarManager returns for id, and are cached
/// until SetUpgrades marks them dirty again; writing the public fields directly does not.
/// GetEngineParams builds a CarEngineParams from those stats, the boost-adjusted power percentage
/// and the engine profile for the engine upgrade level. GetSimTime runs a quarter-distance
/// simulation on a clone and caches the result.
/// </summary>
[System.Serializable]
public class CarParams {
	
	public const int RandomColorId = -1;
	
	[System.ComponentModel.DefaultValueAttribute(100)]
	public int powerMultPercent = 100;
	
	[System.ComponentModel.DefaultValueAttribute(100)]
	public int baseEngineMultPercent = 100;
	
	[System.ComponentModel.DefaultValueAttribute(-1)]
	public int ratingOverride = -1;
	
	public UpgradeVals upgradeLevels;
	
	public SubPartGroup subParts;
	
	public int decalColorId;
	
	public string id = "1";
	
	public int colorId = -1;
	
	public string decalId = "1";
	
	[System.ComponentModel.DefaultValueAttribute((string)null)]
	public string partGroupId;
	
	public const string RandomDecalId = "random";
	
	private StatGroup stats;
	
	private int rating;
	
	private bool dirty = true;
	
	[System.ComponentModel.DefaultValueAttribute(false)]
	public bool isBoosted;
	
	private int? simdPlayerTime;
	
	/// <summary>
	/// dirty starts true, so the first read of Stats or Rating always runs Refresh.
	/// </summary>
	public StatGroup Stats {
		get {
			if (this.dirty) {
				this.Refresh();
			}
			return this.stats;
		}
	}
	
	public int Rating {
		get {
			if (this.dirty) {
				this.Refresh();
			}
			return this.rating;
		}
	}
	
	/// <summary>
	/// Integer math: with powerMultPercent 100 and a helper percent of 150, a boosted car gets 100
	/// * 150 / 100 = 150; without boost the field is returned unchanged.
	/// </summary>
	public int TotalPowerMultPercent {
		get {
			if (this.isBoosted) {
				return this.powerMultPercent * GameData.instance.mechanic.helpPowerMultiplierPercent / 100;
			}
			return this.powerMultPercent;
		}
	}
	
	public bool IsValid() {
		return !string.IsNullOrEmpty(this.id);
	}
	
	public void Refresh() {
		CarData car = CarManager.Instance.GetCar(this.id);
		this.stats = car.GetUpgradedStats(this.upgradeLevels) + car.GetSubPartStats(this.subParts);
		this.rating = car.GetUpgradedRating(this.upgradeLevels) + car.GetSubPartRating(this.subParts);
		// Refresh also normalises decalId: an empty or "0" id is overwritten in place by the car's
		// default decal id.
		if (string.IsNullOrEmpty(this.decalId) || this.decalId == "0") {
			CarDecalData defaultCarDecal = car.GetDefaultCarDecal();
			this.decalId = defaultCarDecal.decalId;
		}
		else if (!car.IsDecalAvailable(this.decalId)) {
		}
		this.dirty = false;
	}
	
	public void SetUpgrades(UpgradeVals upgradeLevels) {
		this.upgradeLevels = upgradeLevels;
		this.dirty = true;
	}
	
	public bool IsColorRandom() {
		return this.colorId == CarParams.RandomColorId;
	}
	
	public void SetColorId(int id) {
		this.colorId = id;
	}
	
	/// <summary>
	/// A random color is resolved once and written back to colorId, so later calls return the same
	/// color and IsColorRandom then reports false.
	/// </summary>
	public CarColorPreset GetColor() {
		if (this.IsColorRandom()) {
			CarData car = CarManager.Instance.GetCar(this.id);
			this.colorId = car.colorIds.GetRandom<int>();
		}
		return CarManager.Instance.GetColor(this.colorId);
	}

	/// <summary>
	/// Unlike GetColor, the random pick is not stored, so each call may return a different decal id
	/// while decalId stays "random".
	/// </summary>
	public string GetDecalId() {
		if (this.IsDecalRandom()) {
			CarData car = CarManager.Instance.GetCar(this.id);
			CarDecalData random = car.decals.GetRandom<CarDecalData>();
			return random.decalId;
		}
		return this.decalId;
	}

	public bool IsDecalRandom() {
		return this.decalId == CarParams.RandomDecalId;
	}

	public CarDecalData GetCarDecal() {
		return CarManager.Instance.GetCar(this.id).GetCarDecal(this.decalId);
	}
	
	public CarPartGroupData GetCarPartGroup() {
		// Returns null when no part group is set, so callers must check before use.
		return (!string.IsNullOrEmpty(this.partGroupId)) ? CarManager.Instance.GetPartGroup(this.id, this.partGroupId) : null;
	}

	public UnityEngine.Color GetDecalColor() {
		return CarManager.Instance.GetDecalColor(this.decalColorId);
	}

	// overloaded for convenient use
	public CarEngineParams GetEngineParams() {
		return this.GetEngineParams(this.TotalPowerMultPercent, this.baseEngineMultPercent);
	}
	
	public CarEngineParams GetEngineParams(int powerMultPercent, int baseEngineMultPercent) {
		CarEngineParams engineParams = new CarEngineParams();
		StatGroup playerStats = this.Stats;
		engineParams.stats = playerStats;
		// The percentage becomes a multiplier, so 100 leaves power unchanged.
		engineParams.powerMultiplier = (FInt)powerMultPercent / 100;
		CarData car = CarManager.Instance.GetCar(this.id);
		engineParams.engineProfile = car.GetEngineProfile(this.upgradeLevels.engine);
		if (baseEngineMultPercent != 100) {
			// The cut is taken from the car's base stats, not the upgraded ones: base power 200
			// with baseEngineMultPercent 80 removes 200 * 20 / 100 = 40 from the upgraded power.
			int baseReducePower = car.stats.power * (100 - baseEngineMultPercent) / 100;
			engineParams.stats.power -= baseReducePower;
		}

		engineParams.revPower = this.GetRevPower();
		return engineParams;
	}

	private int GetRevPower() {
		int revPower = this.Stats.power;
		if (GameVars.revPowerCompressionEnabled) {
			PowerCompressionVals compression = GameVars.revPowerCompression;
			revPower = compression.GetCompressedValue(revPower);
		}

		return revPower;
	}

	/// <summary>
	/// The time is cached after the first run and SetUpgrades does not clear it, so pass force to
	/// resimulate after changing the setup.
	/// </summary>
	public int GetSimTime(bool force = false) {
		if (!this.simdPlayerTime.HasValue || force) {
			GameSimulator gameSimulator = new GameSimulator();
			gameSimulator.Setup(this.Clone(), RaceDistance.Quarter, CarParams.RandomColorId);
			this.simdPlayerTime = new int?(gameSimulator.SimulateCompletionTime(100, null));
		}
		return this.simdPlayerTime.Value;
	}
	
	/// <summary>
	/// powerMultPercent, baseEngineMultPercent, ratingOverride and subParts are not carried, so a
	/// round trip through FromDescriptor resets them to their defaults.
	/// </summary>
	public CarDescriptor GetDescriptor() {
		return new CarDescriptor {
			id = this.id,
			upgrades = this.upgradeLevels,
			colorId = this.colorId,
			decalId = this.decalId,
			decalColorId = this.decalColorId,
			partGroupId = this.partGroupId,
			usesBoost = this.isBoosted
		};
	}

	public static CarParams FromDescriptor(CarDescriptor def) {
		return new CarParams {
			id = def.id,
			upgradeLevels = def.upgrades,
			colorId = def.colorId,
			decalId = def.decalId,
			decalColorId = def.decalColorId,
			partGroupId = def.partGroupId,
			isBoosted = def.usesBoost
		};
	}
	
	/// <summary>
	/// MemberwiseClone copies the fields one by one without copying the objects they refer to; the
	/// cached stats, dirty flag and simulated time come along.
	/// </summary>
	public CarParams Clone() {
		return base.MemberwiseClone() as CarParams;
	}
	
	public override string ToString() {
		return string.Format("[CarParams: id={0}, decalId={1}, upgradeLevels={2}, colorId={3}, partGroupId={4}]", new object[]{this.id, this.decalId, this.upgradeLevels, this.colorId, this.partGroupId});
	}
}
