namespace MIVEFEN.Rater.Controller
{
	/// <summary>
	/// How a condition compares the game value with the target value (game value OP target).
	/// </summary>
	public enum ConditionOperator
	{
		Equal,
		NotEqual,
		LessThan,
		LEqualThan,
		GreaterThan,
		GEqualThan
	}
}
