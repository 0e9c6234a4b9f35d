/// <summary>
/// The steps of the first-session tutorial, in the order the player goes through them.
/// </summary>
public enum TutorialStep
{
	NotStarted,
	ChooseName,
	Start,
	SoloRace,
	ZeroRacesAfterRanking,
	OneRaceAfterRanking,
	TwoRacesAfterRanking,
	InitialOpponentRace,
	InitialOpponentRaceLost,
	BuyCar,
	BuyCarReceivedMoney,
	ZoneRace,
	ZoneRaceExplained,
	ZoneRaceStarted,
	ZoneRaceWon,
	ZoneRaceLost,
	InfluenceRace,
	InfluenceRaceExplained,
	InfluenceRaceWon,
	BossRace,
	BossRaceExplained,
	BossRaceWon,
	BossRaceLost,
	VisitMechanic,
	VisitMechanicExplained,
	DailyRace,
	DailyRaceExplained,
	TutorialFinished
}
