/*
 * Fills the race results window: each racer's bar is the best time divided by their own time, so
 * the faster racer shows 1 and the slower a fraction. The opponent row is hidden when there is no
 * opponent result, and the reward lines come from the race's breakdown in Versus currency for
 * versus races, otherwise in cash.
 */
using UnityEngine;

public class ResultsWindow : Window
{
    public ResultsPlayerDisplay playerDisplay;
    public ResultsPlayerDisplay opponentDisplay;
    public ResultsRewards rewards;

    public void Show(Race race)
    {
        Show();

        bool won = race.HasPlayerWon();
        Race.Result player = race.playerResult;
        Race.Result opponent = race.opponentResult;
        // Worked case: player 50000 ms, opponent 40000 ms gives a best of 40000, so the player bar
        // is 0.8 and the opponent bar 1.
        int bestTime = opponent != null ? Mathf.Min(player.timeMillis, opponent.timeMillis) : player.timeMillis;
        playerDisplay.Set((float)bestTime / player.timeMillis, PlayerData.Name, player.timeMillis, won);
        opponentDisplay.SetActive(opponent != null);
        if (opponent != null)
            opponentDisplay.Set((float)bestTime / opponent.timeMillis, race.opponent.Name, opponent.timeMillis, !won);

        CurrencyType currency = race.RaceVariant == RaceVariant.Versus ? CurrencyType.Versus : CurrencyType.Cash;
        rewards.SetRewards(currency,
            race.GetBaseReward().GetCurrency(currency),
            race.GetIdealShiftReward().GetCurrency(currency),
            race.GetIdealStartReward().GetCurrency(currency),
            race.GetDecalReward().GetCurrency(currency),
            race.GetBetReward().GetCurrency(currency),
            race.GetTotalReward());
    }
}
