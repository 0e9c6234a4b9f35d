/*
 * Ten outcomes of a show attempt; Ok is first, so it is also the default value zero.
 */
namespace MIVEFEN.Rater.Controller
{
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
