/*
 * Base for two-operand nodes whose operands must both be numeric (INumber), plus the comparison
 * node built on it; construction throws InvalidOperationException if either side is not numeric.
 */
using System;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    public abstract class BinocularNumberExpression : BinocularExpression
    {
        private INumber leftNumber;
        private INumber rightNumber;

        public BinocularNumberExpression(Galbenia.XiWa.Script.Internal.Expression.AST.Expression left,
            Galbenia.XiWa.Script.Internal.Expression.AST.Expression right)
            : base(left, right)
        {
            // The as-casts give null for non-numeric operands, so both sides are checked in one
            // test, and this error carries no line or column.
            leftNumber = left as INumber;
            rightNumber = right as INumber;
            if (leftNumber == null || rightNumber == null)
            {
                throw new InvalidOperationException("这里有错，抛出一个异常。");
            }
        }

        public INumber LeftNumber
        {
            get
            {
                return leftNumber;
            }
        }

        public INumber RightNumber
        {
            get
            {
                return rightNumber;
            }
        }
    }

    /// <summary>
    /// 比较逻辑表达式
    /// </summary>
    public class CompareConditionExprssion : BinocularNumberExpression
    {
        public CompareConditionExprssion(Galbenia.XiWa.Script.Internal.Expression.AST.Expression left, Galbenia.XiWa.Script.Internal.Expression.AST.Expression right)
            : base(left, right)
        {
        }

    }
}
