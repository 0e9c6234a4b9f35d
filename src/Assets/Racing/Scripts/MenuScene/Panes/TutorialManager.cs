/*
 * Tracks tutorial progress as three enum steps saved together in one string, and raises
 * StepChangedEvent for listeners. Init loads the saved steps, then RefreshTut derives the main
 * step from race and car progress and only moves it forward. Once the main tutorial is finished,
 * the mechanic tutorial is started. TutorialEventCompleted advances the mechanic step, and each
 * change is saved before the event fires.
 */
using System;

public class TutorialManager : MonoSingleton<TutorialManager>
{
	private const string PrefsKey = "Tut";
	private const char SaveSeparator = '.';
	private const int FirstTier = 1;

	public static event Action StepChangedEvent;

	public TutorialStep Step { get; private set; }
	public MechanicTutorialStep MechanicStep { get; private set; }
	public UpgradeTutorialStep UpgradeStep { get; private set; }

	protected override void Init()
	{
		base.Init();
		SetParent(PersistentAnchor.Get());
		Load();
		RefreshTut();
	}

	public void Load()
	{
		Step = TutorialStep.NotStarted;
		MechanicStep = MechanicTutorialStep.Nothing;
		UpgradeStep = UpgradeTutorialStep.Nothing;

		// A missing part or a name that fails to parse leaves that step at the default set above,
		// so "BuyCar" alone sets only Step.
		string saved = SaveManager.Instance.GetString(PrefsKey);
		if (!string.IsNullOrEmpty(saved))
		{
			string[] parts = saved.Split(SaveSeparator);
			TutorialStep step;
			MechanicTutorialStep mechanicStep;
			UpgradeTutorialStep upgradeStep;
			if (Enum.TryParse(parts[0], out step))
				Step = step;
			if (parts.Length > 1 && Enum.TryParse(parts[1], out mechanicStep))
				MechanicStep = mechanicStep;
			if (parts.Length > 2 && Enum.TryParse(parts[2], out upgradeStep))
				UpgradeStep = upgradeStep;
		}
	}

	private void Save()
	{
		// Writes the three names joined by '.', such as "ZoneRace.Nothing.Nothing", in the order
		// that Load reads them back.
		SaveManager.Instance.SetString(PrefsKey, Step.ToString() + SaveSeparator + MechanicStep + SaveSeparator + UpgradeStep);
	}

	public void RefreshTut()
	{
		TutorialStep reached = GetStepFromProgress();
		// With no save yet, the steps are written even when nothing changed, so the first run
		// creates the entry.
		bool changed = !HasSave();
		// Relies on TutorialStep values rising with progress, so a lower reached step never moves
		// Step back.
		if (reached > Step)
		{
			Step = reached;
			changed = true;
		}

		if (IsDone() && MechanicStep == MechanicTutorialStep.Nothing)
		{
			MechanicStep = MechanicTutorialStep.Started;
			changed = true;
		}

		if (changed)
			Save();

		FireStepChanged();
	}

	private bool HasSave()
	{
		return !string.IsNullOrEmpty(SaveManager.Instance.GetString(PrefsKey));
	}

	private TutorialStep GetStepFromProgress()
	{
		// Checks go from furthest progress down and the first match wins. A missing first tier
		// counts as finished.
		if (RaceManager.Instance.UnlockedTier > FirstTier)
			return TutorialStep.TutorialFinished;

		RaceTier tier = RaceManager.Instance.GetTierData(FirstTier);
		if (tier == null)
			return TutorialStep.TutorialFinished;

		// The first boss beaten ends the tutorial (RaceTier reports "tutorial_finished" then).
		if (tier.bossRaceGroup.CurrentTotalStep > 0)
			return TutorialStep.TutorialFinished;
		if (tier.influenceRaceGroup.IsCompleted())
			return TutorialStep.BossRace;
		if (tier.influenceRaceGroup.CurrentStep > 0)
			return TutorialStep.InfluenceRace;
		if (CarManager.Instance.PlayerHasAnyCars())
			return TutorialStep.ZoneRace;
		return TutorialStep.BuyCar;
	}

	public bool IsDone()
	{
		return Step == TutorialStep.TutorialFinished;
	}

	public bool StepIsDone(TutorialStep step)
	{
		// The comparison is strict, so the current step itself is not done.
		return Step > step;
	}

	public bool IsActionRestricted(string actionName)
	{
		return !string.IsNullOrEmpty(actionName) && !IsDone();
	}

	public void TutorialEventCompleted(TutorialEvent tutorialEvent)
	{
		switch (tutorialEvent)
		{
			case TutorialEvent.FreeMechanicUsed:
				// Once TapAccept is reached, repeats of this event change nothing and fire no
				// event.
				if (MechanicStep < MechanicTutorialStep.TapAccept)
				{
					MechanicStep = MechanicTutorialStep.TapAccept;
					Save();
					FireStepChanged();
				}
				break;

			case TutorialEvent.CustomizeLeft:
				RefreshTut();
				break;
		}
	}

	private void FireStepChanged()
	{
		if (StepChangedEvent != null)
			StepChangedEvent();
	}
}
