/*
 * Square-root node: evaluates its single operand, and a negative result sets IsException on the
 * context and yields 0 instead of NaN.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 表示开方表达式。
    /// </summary>
    public class SqrtFunctionExpression : Galbenia.XiWa.Script.Internal.Expression.AST.MonocularNumberFunctionExpression, INumber
    {
        public SqrtFunctionExpression(Token token, IList<Expression> parameters)
            : base(token, parameters)
        {
        }

        public double Evaluate(EvaluateContext context)
        {
            double number = Number.Evaluate(context);
            // NaN fails the < 0 test, so a missing or non-numeric field goes straight to Math.Sqrt
            // and the result stays NaN without setting IsException.
            if (number < 0)
            {
                context.IsException = true;
                return 0;
            }
            return Math.Sqrt(number);
        }
    }
}
