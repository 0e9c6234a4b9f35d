namespace MIVEFEN.Rater.Controller
{
	/// <summary>
	/// A rater condition: a game value compared with the config's target.
	/// </summary>
	public interface ICondition
	{
		bool IsSatisfied();
		string GetDebugString();
	}
}
