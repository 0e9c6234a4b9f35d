/*
 * Records achievements unlocked by gameplay calls and saves them as one string of entries
 * separated by ';'. Each public event method maps its arguments to a text id and calls Unlock.
 * Unlock finds or creates the entry, saves only when TryUnlocking returns true, and marks the
 * entry reported if the player is already signed in to game services. Entries unlocked while
 * signed out stay unreported until the sign-in event runs ReportUnreported.
 */
using System.Collections.Generic;
using System.Text;

public class AchievementManager : MonoSingleton<AchievementManager>
{
	private const string PrefsKey = "Achiev";
	private const char SaveSeparator = ';';

	private static readonly long[] CashMilestones = { 100000, 1000000, 10000000 };

	private readonly List<Achievement> achievements = new List<Achievement>();

	protected override void Init()
	{
		base.Init();
		SetParent(PersistentAnchor.Get());
		Load();
		GameServices.afterSignInEvent += ReportUnreported;
	}

	public void Load()
	{
		achievements.Clear();

		string saved = SaveManager.Instance.GetString(PrefsKey);
		if (string.IsNullOrEmpty(saved))
			return;

		foreach (string achievementString in saved.Split(SaveSeparator))
		{
			// Empty pieces are skipped, so an empty string or a stray separator adds nothing.
			if (!string.IsNullOrEmpty(achievementString))
				achievements.Add(new Achievement(achievementString));
		}
	}

	private void Save()
	{
		var builder = new StringBuilder();
		foreach (Achievement achievement in achievements)
			builder.AppendExtended(achievement).Append(SaveSeparator);
		if (builder.Length > 0)
			builder.RemoveLast();

		SaveManager.Instance.SetString(PrefsKey, builder.ToString());
	}

	public void MaxLevelUpgradeBought(UpgradeType upgradeType)
	{
		Unlock("upgrade_max_" + upgradeType.ToString().ToLowerInvariant());
	}

	public void CashEarned(long totalCash)
	{
		foreach (long milestone in CashMilestones)
		{
			// Every milestone at or below totalCash is passed on each call. For example, 2,500,000
			// reaches cash_100000 and cash_1000000. Repeat calls pass the same ids again, and only
			// a true TryUnlocking result leads to a save.
			if (totalCash >= milestone)
				Unlock("cash_" + milestone);
		}
	}

	public void InfluenceRaceCompleted(int tier)
	{
		Unlock("influence_t" + tier);
	}

	public void BossBattleCompleted(int tier)
	{
		Unlock("boss_t" + tier);
	}

	public void AllModifiedRacesWon()
	{
		Unlock("modified_all");
	}

	public void AllRacesCompleted(int tier)
	{
		Unlock("all_races_t" + tier);
	}

	public void HyperionRaceWon()
	{
		Unlock("hyperion");
	}

	private void Unlock(string id)
	{
		Achievement achievement = achievements.Find(a => a.id == id);
		if (achievement == null)
		{
			achievement = new Achievement { id = id };
			achievements.Add(achievement);
		}

		if (achievement.TryUnlocking())
		{
			achievement.reportedToServices = GameServices.IsPlayerAuthenticated();
			Save();
		}
	}

	private void ReportUnreported()
	{
		bool reported = false;
		foreach (Achievement achievement in achievements)
		{
			if (achievement.unlocked && !achievement.reportedToServices)
			{
				achievement.TryReportToGameServices();
				// The flag is set after the report call whatever its outcome, and one save covers
				// every entry changed in the loop.
				achievement.reportedToServices = true;
				reported = true;
			}
		}

		if (reported)
			Save();
	}

	protected override void OnDestroyInternal()
	{
		base.OnDestroyInternal();
		// This removes the static sign-in subscription added in Init.
		GameServices.afterSignInEvent -= ReportUnreported;
	}
}
