/*
 * Evaluates the fraction function by subtracting the truncated value, which keeps the sign: 3.75
 * gives 0.75 and -3.75 gives -0.75, where a floor-based result would be 0.25.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// Frac函数表达式，获取单参数小数部分
    /// </summary>
    public class FracFunctionExpression:MonocularNumberFunctionExpression, INumber
    {
        #region Public Constructors

        public FracFunctionExpression(Token token, IList<Expression> parameters)
            : base(token, parameters) { }

        #endregion Public Constructors

        #region Public Methods

        public double Evaluate(EvaluateContext context)
        {
            double num = Number.Evaluate(context);
            return num-Math.Truncate(num);
        }

        #endregion
    }
}
