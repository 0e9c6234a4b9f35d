/*
 * Shop tile for the special lootbox offer. Besides the base price refresh, it shows a per-second
 * countdown to the offer's end, or zero when no offer is active, and it can name the box after a
 * tier.
 */
using UnityEngine;

using MIVEFEN.Localization;

public class SpecialOfferLootboxShopItem : LootboxShopItem
{
    [SerializeField] private TMProLocalizedLabel timerDisplay;

	private int secondsRemaining;

    public override void Refresh()
    {
        base.Refresh();

        RefreshTime();
    }

	private void RefreshTime()
	{
		if (PromotionManager.Instance.IsSpecialLootboxOfferActive())
		{
			var offerStatus = PromotionManager.Instance.GetActiveSpecialLootboxOffer();
			SetTime(offerStatus.GetSecondsUntilEnd());
		}
		else
		{
			SetTime(0);
		}
	}

	public void SetTime(int seconds)
	{
		secondsRemaining = seconds;

		// TickDown runs once immediately, so SetTime(60) shows 59 at once. SetTime(0) drops to -1,
		// is clamped to 0 and stops the repeat.
		this.ReinvokeRepeating(TickDown, 1, 1);
		TickDown();
	}

	private void TickDown()
	{
		secondsRemaining--;
		if (secondsRemaining < 0)
		{
			secondsRemaining = 0;
			this.CancelInvoke(TickDown);
		}

		timerDisplay.RefreshParams(new[] { FormatHelper.FormatSeconds(secondsRemaining) });
	}

	public void SetLootboxNameForTier(int tier)
	{
		nameDisplay.Refresh("box_tier_normal_" + tier);
	}
}
