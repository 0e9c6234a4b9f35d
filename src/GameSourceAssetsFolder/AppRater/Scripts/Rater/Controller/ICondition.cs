/*
 * Contract for a condition that reports whether it holds and gives a debug description.
 */
namespace MIVEFEN.Rater.Controller
{
	public interface ICondition
	{
		bool IsSatisfied();
		string GetDebugString();
	}
}
