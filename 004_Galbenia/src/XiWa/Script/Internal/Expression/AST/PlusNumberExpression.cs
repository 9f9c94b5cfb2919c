using Galbenia.Expressions.Ast;
using Galbenia.XiWa.Script.Internal.Expression;
using Galbenia.Data;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 表示加法表达式。
    /// </summary>
    public class PlusNumberExpression : BinocularNumberExpression, INumber
    {
        public PlusNumberExpression(Galbenia.Expressions.Ast.Expression left, Galbenia.Expressions.Ast.Expression right)
            : base(left, right)
        {
        }

        #region INumber 成员

        public double Evaluate(EvaluateContext context)
        {
           // NaN from a missing or non-numeric column carries through the sum.
           return LeftNumber.Evaluate(context) + RightNumber.Evaluate(context);
        }

        #endregion
    }
}
