/*
 * Condition node that evaluates the left operand, then the right one, as doubles and is true only
 * for strictly smaller left values, so 2 and 2 give false.
 */
namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    public class LessConditionExprssion:CompareConditionExprssion,ICondition
    {
        public LessConditionExprssion(Expression left,Expression right):base(left,right)
        {
        }

        #region Public Methods

        public bool Evaluate(EvaluateContext context)
        {
            double left = LeftNumber.Evaluate(context);
            double right = RightNumber.Evaluate(context);
            return left < right;
        }

        #endregion
    }
}
