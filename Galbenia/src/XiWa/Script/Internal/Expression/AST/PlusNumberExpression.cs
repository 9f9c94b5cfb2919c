/*
 * Adds two numeric sub-expressions against the same context, evaluating the left side first; a NaN
 * from either side makes the sum NaN.
 */
using Galbenia.XiWa.Script.Internal.Expression;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 表示加法表达式。
    /// </summary>
    public class PlusNumberExpression : BinocularNumberExpression, INumber
    {
        public PlusNumberExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        #region INumber 成员

        public double Evaluate(EvaluateContext context)
        {
           return LeftNumber.Evaluate(context) + RightNumber.Evaluate(context);
        }

        #endregion
    }
}
