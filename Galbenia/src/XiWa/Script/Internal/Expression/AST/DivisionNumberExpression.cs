/*
 * Numeric expression node that divides its left value by its right value as doubles, so a zero
 * divisor gives infinity or NaN rather than an exception.
 */
namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    public class DivisionNumberExpression : BinocularNumberExpression, INumber
    {
        public DivisionNumberExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public double Evaluate(EvaluateContext context)
        {
            return LeftNumber.Evaluate(context) / RightNumber.Evaluate(context);
        }
    }
}
