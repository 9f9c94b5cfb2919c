/*
 * Numeric node for a one-argument truncation function that drops the fractional part of its
 * operand's value by rounding toward zero.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    public class TruncFunctionExpression : MonocularNumberFunctionExpression, INumber
    {
        public TruncFunctionExpression(Token token, IList<Expression> parameters)
            : base(token, parameters)
        {
        }

        public double Evaluate(EvaluateContext context)
        {
            // Math.Truncate rounds toward zero, so 2.7 gives 2 and -2.7 gives -2, whereas Floor
            // would give -3.
            return Math.Truncate(Number.Evaluate(context));
        }

        private static decimal Trunc(decimal dValue, byte decimals)
        {
            int sign = Math.Sign(dValue);
            dValue = Math.Abs(dValue);
            decimal dValueRet = Convert.ToDecimal(Math.Floor(Convert.ToDouble(dValue) * Math.Pow(10, decimals)));
            int[] bits = decimal.GetBits(dValueRet);
            decimal result = new decimal(bits[0], bits[1], bits[2], (sign <= 0), decimals);
            return result;
        }
    }
}
