/*
 * Compares a live game value against a config target using a chosen operator, for
 * AppRaterController's show checks. The constructor and the ComparisonOperator setter each build
 * one evaluator closure. IsSatisfied then calls both getters anew every time, so changes in game
 * state or config take effect without rebuilding.
 */
using System;

namespace MIVEFEN.Rater.Controller
{
	public class Condition<T> : ICondition where T: struct, System.IComparable<T>
	{
		public Func<T> targetValueGetter;
		public Func<T> gameValueGetter;

		private ConditionOperator comparisonOperator;
		private Func<bool> conditionEvaluator;

		public Condition(Func<T> targetValueGetter, Func<T> gameValueGetter, ConditionOperator comparisonOperator)
		{
			this.targetValueGetter = targetValueGetter;
			this.gameValueGetter = gameValueGetter;
			this.comparisonOperator = comparisonOperator;
			CreateEvaluator ();
		}

		public ConditionOperator ComparisonOperator { get {return comparisonOperator; } set { comparisonOperator = value; CreateEvaluator(); } }

		/// <summary>
		/// The sign of CompareTo decides the result: game 7 against target 5 is positive, so
		/// GEqualThan and GreaterThan hold while LessThan and Equal do not.
		/// </summary>
		void CreateEvaluator()
		{
			switch (comparisonOperator) {
			case ConditionOperator.Equal:
				conditionEvaluator = () => gameValueGetter () .CompareTo (targetValueGetter ()) == 0; 
				break;
			case ConditionOperator.NotEqual:
				conditionEvaluator = () => !(gameValueGetter () .CompareTo (targetValueGetter ()) == 0);
				break;	
			case ConditionOperator.LessThan:
				conditionEvaluator = () => gameValueGetter () .CompareTo (targetValueGetter ()) == -1;
				break;
			case ConditionOperator.LEqualThan:
				conditionEvaluator = () =>  gameValueGetter () .CompareTo (targetValueGetter ()) <= 0;
				break;
			case ConditionOperator.GreaterThan:
				conditionEvaluator = () => gameValueGetter () .CompareTo (targetValueGetter ()) == 1;
				break;
			case ConditionOperator.GEqualThan:
				conditionEvaluator = () => gameValueGetter () .CompareTo (targetValueGetter ()) >= 0;
				break;		
			}
		}

        public bool IsSatisfied()
		{
            return conditionEvaluator ();
		}

        public string GetDebugString()
        {
            // Produces text such as "7 [GEqualThan] 5 = True", printing "null" in place of a
            // missing getter's value.
            return ( gameValueGetter == null ? "null" : gameValueGetter().ToString() ) + " [" + comparisonOperator + "] " + ( targetValueGetter == null ? "null" : targetValueGetter().ToString()) + " = " + IsSatisfied();
        }
	}
}
