/*
 * Fills the reward rows of a race results screen for one currency. The per-race rows all take that
 * currency's sprite and colour; the fourth row is the bonus-decals row for Cash and the bet row
 * for any other currency. The three total rows, one each for cash, premium and versus, are shown
 * or hidden from the Reward total. SetAnimated staggers the row animations by tenths of a second,
 * then plays the roll sound and reveals the total label on timed calls; ForceFinish shows the
 * label at once.
 */
using UnityEngine;

public class ResultsRewards : MonoBehaviour {
	[SerializeField]
	private ResultsReward raceFinishReward,
		idealShiftsReward,
		idealStartReward,
		bonusDecalsReward,
		betReward,
		totalCashReward,
		totalPremiumReward,
		totalVersusReward;

	private Vector3 initialDividerPos;

	Reward total;
	[SerializeField]
	GameObject totalLabel;

	public void SetRewards(CurrencyType currencyType, int raceFinishAmount, int idealShiftsAmount, int idealStartAmount, int bonusDecalAmount, int betAmount, Reward totalReward) {
		raceFinishReward.SetCurrency(currencyType);
		idealShiftsReward.SetCurrency(currencyType);
		idealStartReward.SetCurrency(currencyType);
		bonusDecalsReward.SetCurrency(currencyType);
		betReward.SetCurrency(currencyType);

		raceFinishReward.Set(raceFinishAmount);
		idealShiftsReward.Set(idealShiftsAmount);
		idealStartReward.Set(idealStartAmount);
		if(currencyType == CurrencyType.Cash) {
			bonusDecalsReward.SetActive(true);
			bonusDecalsReward.Set(bonusDecalAmount);
			betReward.SetActive(false);
		}
		else {
			betReward.SetActive(true);
			betReward.Set(betAmount);
			bonusDecalsReward.SetActive(false);
		}

		// The cash total shows when positive, or as the fallback when premium and versus are both
		// zero, so an all-zero total still shows a cash row of 0. With Cash 0 and Premium 5, the
		// cash row hides and the premium row shows.
		if(totalReward.Cash > 0 || (totalReward.PremiumCurrency == 0 && totalReward.VersusCurrency == 0)) {
			totalCashReward.Set(totalReward.Cash);
		}
		else {
			totalCashReward.SetActive(false);
		}

		if(totalReward.PremiumCurrency > 0) {
			totalPremiumReward.Set(totalReward.PremiumCurrency);
		}
		else {
			totalPremiumReward.SetActive(false);
		}

		if(totalReward.VersusCurrency > 0) {
			totalVersusReward.Set(totalReward.VersusCurrency);
		}
		else {
			totalVersusReward.SetActive(false);
		}
	}

	public void SetAnimated(CurrencyType currencyType, int raceFinishAmount, int idealShiftsAmount, int idealStartAmount, int bonusDecalAmount, int betAmount, Reward totalReward, float delay) {
        raceFinishReward.SetCurrency(currencyType);
        idealShiftsReward.SetCurrency(currencyType);
        idealStartReward.SetCurrency(currencyType);
        bonusDecalsReward.SetCurrency(currencyType);
        betReward.SetCurrency(currencyType);

        raceFinishReward.SetAnimated(raceFinishAmount, delay);
		// Each row starts 0.1 s after the previous one.
		idealShiftsReward.SetAnimated(idealShiftsAmount, delay + 0.1f);
		idealStartReward.SetAnimated(idealStartAmount, delay + 0.2f);
		if(currencyType == CurrencyType.Cash) {
			bonusDecalsReward.SetActive(true);
			bonusDecalsReward.SetAnimated(bonusDecalAmount, delay + 0.3f);
			betReward.SetActive(false);
		}
		else {
			betReward.SetActive(true);
			betReward.SetAnimated(betAmount, delay + 0.3f);
			bonusDecalsReward.SetActive(false);
		}

		if(totalReward.Cash > 0 || (totalReward.PremiumCurrency == 0 && totalReward.VersusCurrency == 0)) {
			// Totals start after the row block; cash and versus both start at delay + 0.7, premium
			// at delay + 0.8.
			totalCashReward.SetAnimated(totalReward.Cash, delay + 0.7f);
		}
		else {
			totalCashReward.SetActive(false);
		}

		if(totalReward.PremiumCurrency > 0) {
			totalPremiumReward.SetAnimated(totalReward.PremiumCurrency, delay + 0.8f);
		}
		else {
			totalPremiumReward.SetActive(false);
		}

		if(totalReward.VersusCurrency > 0) {
			totalVersusReward.SetAnimated(totalReward.VersusCurrency, delay + 0.7f);
		}
		else {
			totalVersusReward.SetActive(false);
		}

		totalLabel.SetActive(false);
        
        // The roll sound starts with the first total at delay + 0.7, and the total label appears
        // 0.3 s later.
        this.Invoke(new MonoBehExtensions.Task(PlaySound), delay + 0.7f);
		this.Invoke(new MonoBehExtensions.Task(ShowTotalLabel), delay + 1.0f);
    }

    void PlaySound()
    {
        MenuAudio.instance.PlayResultsRoll();
    }

	public void ForceFinish() {
		// Stops pending timed calls, then shows the total label immediately rather than on its
		// delayed call.
		CancelInvoke();
		ShowTotalLabel();
	}

	void ShowTotalLabel() {
		totalLabel.SetActive(true);
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
}
