/// <summary>
/// Holds the one race in progress in the static current field, built by SetNew, SetNewDailyRace,
/// SetRestart or one of the debug setters. The constructor picks the opponent and refreshes its
/// color, name and decal. After the race, callers store both Result objects, and then HasPlayerWon
/// and the reward methods read them. GetTotalReward adds the base, ideal-shift, ideal-start, decal
/// and bet rewards, and any part that does not apply is an empty Reward.
/// </summary>
public class Race
{
	/// <summary>
	/// Each factory replaces this shared instance, so a reference kept from before still points to
	/// the old race and its results.
	/// </summary>
	public static Race current = null;
	
	public readonly RaceData raceData;
	
	public readonly CarParams playerCarParams;
	
	public Opponent opponent;
	
	public RaceState state;
	
	public Result playerResult;
	public Result opponentResult;
	
	public bool isDebug = false;
	
	public bool forfeited; // player already failed the race, so no need to compute opponent
	
	public bool quitToShop = false;
	public bool quitByDisconnect = false;
	
	private Race(RaceData raceData, CarParams playerCarParams)
	{
		this.raceData = raceData;
		this.playerCarParams = playerCarParams;

		// When multiplayer cannot be used and this is not a restart, the opponent comes from
		// raceData.GetOpponent(). Otherwise (multiplayer usable, or a restart) the opponent
		// already stored on raceData is used as it is.
		if (!MultiplayerController.CanUseMultiplayer() && !MultiplayerController.RaceWasRestarted)
		{
			opponent = raceData.GetOpponent ();
		}
		else
		{
			opponent = raceData.opponent;
		}
		
		// A null opponent is allowed, and HasPlayerWon then counts the race as won unless it was
		// forfeited.
		if (opponent != null)
		{
			opponent.RefreshColor();
			opponent.RefreshName();
			opponent.RefreshDecal();
		}
	}
	
	/// <summary>
	/// False for Daily and Tutorial races, which do not use the player's own car.
	/// </summary>
	public bool UsePlayerCar
	{
		get
		{
			return raceData.Variant != RaceVariant.Daily && raceData.Variant != RaceVariant.Tutorial;
		}
	}

	public RaceVariant RaceVariant
	{
		get
		{
			return raceData.Variant;
		}
	}
	
	public static void SetNew(RaceData raceData, CarParams carParams)
	{
		current = new Race(raceData, carParams);
	}

	public static void SetNewDailyRace(RaceData raceData)
	{
		DailyRaceData thisRaceData = raceData as DailyRaceData;
		// raceData must be a DailyRaceData with an opponent. The player drives a clone of that
		// opponent's car params.
		current = new Race(raceData, thisRaceData.opponent.carParams.Clone());
	}

	/// <summary>
	/// current must be set. Building a new Race clears results, state and flags but keeps raceData
	/// and player car params, and the constructor then takes the opponent from raceData.opponent if
	/// RaceWasRestarted is set.
	/// </summary>
	public static void SetRestart()
	{
		Race currentRace = current;
		SetNew(currentRace.raceData, currentRace.playerCarParams);
	}

	public void SetState(RaceState state)
	{
		this.state = state;
	}

	public void SetPlayerResult(Result result)
	{
		playerResult = result;
	}
	
	public void SetOpponentResult(Result result)
	{
		opponentResult = result;
	}
	
	public bool HasPlayerWon()
	{
		// Not forfeited, and either no opponent or a strictly lower player time; equal times lose.
		// For example, a player time of 10000 against 11000 wins.
		return !forfeited && (opponent == null || (playerResult != null && playerResult.timeMillis < opponentResult.timeMillis));
	}
	
	public RaceDifficulty GetRaceDifficulty()
	{
		// Difficulty is relative: tier and target time are compared with the simulated time of the
		// player's car.
		return RaceManager.Instance.CalcRelativeDifficultyByTime(raceData.Tier, raceData.targetTime, playerCarParams.GetSimTime());
	}
	
	public int GetTimeDifference ()
	{
		// Player minus opponent time in ms, so a negative value means the player was faster (10000
		// - 11000 = -1000). It is 99999 when there is no opponent result.
		return opponentResult != null ? playerResult.timeMillis - opponentResult.timeMillis : 99999;
	}
	
	public Reward GetBaseReward ()
	{
		return
			HasPlayerWon() ?
				raceData.winReward :
					raceData.loseReward;
	}
	
	/// <summary>
	/// Bonus per perfect shift, paid in Versus currency for Versus races and in cash otherwise. For
	/// example, 1 perfect shift with a bonus of 10 pays 10. It is empty before a player result
	/// exists.
	/// </summary>
	public Reward GetIdealShiftReward()
	{
		if (playerResult == null)
		{
			return new Reward();
		}
		
		CurrencyType currencyType = raceData.Variant == RaceVariant.Versus ? CurrencyType.Versus : CurrencyType.Cash;
		
		return Reward.WithCurrency(currencyType, playerResult.perfectShifts * raceData.idealShiftCashBonus);
	}
	
	/// <summary>
	/// Flat bonus paid only when perfectStart is set, in the same currency rule as the shift bonus.
	/// </summary>
	public Reward GetIdealStartReward()
	{
		if (playerResult == null)
		{
			return new Reward();
		}
		
		CurrencyType currencyType = raceData.Variant == RaceVariant.Versus ? CurrencyType.Versus : CurrencyType.Cash;
		
		return Reward.WithCurrency(currencyType, playerResult.perfectStart ? raceData.idealStartCashBonus : 0);
	}
	
	/// <summary>
	/// Only a win outside Daily and Versus races earns a decal reward.
	/// </summary>
	public bool HasDecalReward()
	{
		return HasPlayerWon() && raceData.Variant != RaceVariant.Daily && raceData.Variant != RaceVariant.Versus;
	}
	
	public Reward GetDecalReward()
	{
		if (!HasDecalReward())
		{
			return new Reward();
		}
		
		var carDecal = playerCarParams.GetCarDecal();
		var carPartGroup = playerCarParams.GetCarPartGroup();
		
		// A car part group's winReward takes precedence. Without a group, the decal's cashBonus is
		// paid, or 0 cash if there is no decal.
		return carPartGroup != null ? carPartGroup.winReward : Reward.WithCash(carDecal == null ? 0 : carDecal.cashBonus);
	}
	
	public Reward GetBetReward()
	{
		// Versus wins only; raceData must then be a VersusRaceData. The payout is twice the bet,
		// so a bet of 160 pays 320.
		if (raceData.Variant != RaceVariant.Versus || !HasPlayerWon())
		{
			return new Reward();
		}
		
		VersusRaceData vRaceData = raceData as VersusRaceData;
		
		return Reward.WithCurrency(CurrencyType.Versus, vRaceData.betValue * 2);
	}

	/// <summary>
	/// For the debug Versus win, this sums base 100, shifts 1×10, start 20, no decal (Versus is
	/// excluded) and bet 320, all in Versus currency.
	/// </summary>
	public Reward GetTotalReward()
	{
		return
				GetBaseReward() +
				GetIdealShiftReward() +
				GetIdealStartReward() +
				GetDecalReward() +
				GetBetReward();
	}

	/// <summary>
	/// One racer's outcome, with times in milliseconds. The time-to-60 and time-to-100 values stay
	/// null unless set.
	/// </summary>
	public class Result
	{
		public int timeMillis;
		public int perfectShifts;
		public int goodShifts;
		public bool perfectStart;
		public int earlyShifts;
		public int lateShifts;
		public float finishSpeed;
		public int? timeTo60Millis = null;
		public int? timeTo100Millis = null;
		public SimCarReplay replay = null;
	}

	/// <summary>
	/// Same as SetNew, but marks the race as debug.
	/// </summary>
	public static void SetDebug(RaceData raceData, CarParams playerCarParams)
	{
		current = new Race(raceData, playerCarParams);
		current.isDebug = true;
	}

	/// <summary>
	/// Makes sure a player car exists, then builds a tier 1 Versus race against a clone of that
	/// car. It injects fixed results where the player finishes 1000 ms faster, so HasPlayerWon is
	/// true.
	/// </summary>
	public static void SetDebugVersusWithWinResult()
	{
		string carId = CarManager.Instance.CurrentPlayerCarId;
		if (string.IsNullOrEmpty(carId))
		{
			CarManager.Instance.DebugSetPlayerCar();
			carId = CarManager.Instance.CurrentPlayerCarId;
		}

		var carParams = CarManager.Instance.CurrentPlayerCar.GetParams();

		var raceData = new VersusRaceData ();
		raceData.Tier = 1;
		raceData.betValue = 160;
		raceData.idealShiftCashBonus = 10;
		raceData.idealStartCashBonus = 20;
		raceData.winReward = Reward.WithCurrency(CurrencyType.Versus, 100);
		raceData.loseReward = Reward.WithCurrency (CurrencyType.Versus, 50);

		raceData.opponent = new Opponent ();
		raceData.opponent.carParams = carParams.Clone ();
		raceData.opponent.name = "Versus Dummy";
		
		current = new Race (raceData, carParams);
		current.isDebug = true;

		Race.Result playerResult = new Race.Result ();
		playerResult.timeMillis = 10000;
		playerResult.perfectShifts = 1;
		playerResult.perfectStart = true;
		playerResult.finishSpeed = 99.0f;
		playerResult.timeTo60Millis = 6606;
		playerResult.timeTo100Millis = 9909;
		
		current.playerResult = playerResult;

		Race.Result opponentResult = new Race.Result ();
		opponentResult.timeMillis = 11000;
		opponentResult.perfectShifts = 1;
		opponentResult.perfectStart = true;
		opponentResult.finishSpeed = 99.0f;
		opponentResult.timeTo60Millis = 6606;
		opponentResult.timeTo100Millis = 9909;
		
		current.opponentResult = opponentResult;
	}

	/// <summary>
	/// Same fixed winning results, but for the tier 1 Rookie zone race.
	/// </summary>
	public static void SetDebugWithWinResult()
	{
		string carId = CarManager.Instance.CurrentPlayerCarId;
		if (string.IsNullOrEmpty(carId))
		{
			CarManager.Instance.DebugSetPlayerCar();
			carId = CarManager.Instance.CurrentPlayerCarId;
		}

		current = new Race(RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie), CarManager.Instance.CurrentPlayerCar.GetParams());
		current.isDebug = true;
		
		Race.Result playerResult = new Race.Result ();
		playerResult.timeMillis = 10000;
		playerResult.perfectShifts = 1;
		playerResult.perfectStart = true;
		playerResult.finishSpeed = 99.0f;
		playerResult.timeTo60Millis = 6606;
		playerResult.timeTo100Millis = 9909;

		current.playerResult = playerResult;

		Race.Result opponentResult = new Race.Result ();
		opponentResult.timeMillis = 11000;
		opponentResult.perfectShifts = 1;
		opponentResult.perfectStart = true;
		opponentResult.finishSpeed = 99.0f;
		opponentResult.timeTo60Millis = 6606;
		opponentResult.timeTo100Millis = 9909;

		current.opponentResult = opponentResult;
	}

	/// <summary>
	/// Player and opponent times are swapped relative to the win setters, so the player loses by
	/// 1000 ms.
	/// </summary>
	public static void SetDebugWithLoseResult()
	{
		string carId = CarManager.Instance.CurrentPlayerCarId;
		if (string.IsNullOrEmpty(carId))
		{
			CarManager.Instance.DebugSetPlayerCar();
			carId = CarManager.Instance.CurrentPlayerCarId;
		}

		Race.Result playerResult = new Race.Result ();
		playerResult.timeMillis = 11000;
		playerResult.perfectShifts = 1;
		playerResult.perfectStart = true;
		playerResult.finishSpeed = 99.0f;
		playerResult.timeTo60Millis = 6606;
		playerResult.timeTo100Millis = 9909;

		current = new Race(RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie), CarManager.Instance.CurrentPlayerCar.GetParams());
		current.isDebug = true;
		current.playerResult = playerResult;

		Race.Result opponentResult = new Race.Result ();
		opponentResult.timeMillis = 10000;
		opponentResult.perfectShifts = 1;
		opponentResult.perfectStart = true;
		opponentResult.finishSpeed = 99.0f;
		opponentResult.timeTo60Millis = 6606;
		opponentResult.timeTo100Millis = 9909;

		current.opponentResult = opponentResult;
	}

	/// <summary>
	/// playerRatingOverride is always printed as an empty string.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[Race:\nraceData={0},\nplayerCarParams={1},\nplayerRatingOverride={2},\nopponent={3},\nstate={4},\nplayerResult={5},\nopponentResult={6},\nisDebug={7},\nforfeited={8},\nUsePlayerCar={9},\nRaceVariant={10}]", raceData, playerCarParams, string.Empty, opponent, state, playerResult, opponentResult, isDebug, forfeited, UsePlayerCar, RaceVariant);
	}
}
