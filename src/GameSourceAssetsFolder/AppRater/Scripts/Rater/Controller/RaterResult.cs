/*
 * Five rater result values; their declaration order fixes their integer values 0 to 4.
 */
namespace MIVEFEN.Rater.Controller
{
	public enum RaterResult
	{
		NotShown,
		Later,
		Low,
		High,
		CameBackAfterHigh
	}
}
