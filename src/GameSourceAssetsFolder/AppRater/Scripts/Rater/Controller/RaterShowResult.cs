namespace MIVEFEN.Rater.Controller
{
	/// <summary>
	/// Whether the rater can be shown for a trigger, or why not.
	/// </summary>
	public enum RaterShowResult
	{
		Ok,
		ConfigBeingDownloaded,
		AlreadyShown,
		IsNotEnabled,
		InactiveTrigger,
		AlreadyRated,
		SkippedTooManyTimes,
		WindowNotReady,
		NoConnection,
		ConditionsNotMet
	}
}
