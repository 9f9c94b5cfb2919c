/*
 * Logical AND of two conditions using the non-short-circuit &, so the right condition is evaluated
 * even when the left is false.
 */
namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
	//与判断
	public class AndConditionExpression : BinocularConditionExprssion, ICondition
	{
		public AndConditionExpression(Expression left, Expression right) :
			base(left, right)
		{
		}

		#region ICondition Members

		public bool Evaluate(EvaluateContext context)
		{
			return LeftCondition.Evaluate(context) &
				RightCondition.Evaluate(context);
		}

		#endregion
	}
}
