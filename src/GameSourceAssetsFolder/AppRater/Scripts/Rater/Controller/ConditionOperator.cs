/*
 * Six comparison operators: equal, not equal and four orderings.
 */
namespace MIVEFEN.Rater.Controller
{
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
