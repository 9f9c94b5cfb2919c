/*
 * Multiplication node of the expression tree: evaluates the left operand, then the right, as
 * numbers in the same context and returns their product.
 */
namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 表示乘法表达式。
    /// </summary>
    public class MultiNumberExpression : BinocularNumberExpression, INumber
    {
        public MultiNumberExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public double Evaluate(EvaluateContext context)
        {
            return LeftNumber.Evaluate(context) * RightNumber.Evaluate(context);
        }
    }
}
