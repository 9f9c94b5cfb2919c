/*
 * Formula function node for Power that needs exactly two numeric arguments. These are checked when
 * the node is built, and at evaluation the base and then the exponent are computed and passed to
 * Math.Pow.
 */
using System;
using System.Collections.Generic;
using Galbenia.IxveRix.Script.Internal.Expression.AST;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    public class PowerFunctionExpression:FunctionExpression,INumber
    {
        private INumber leftNumber;
        private INumber rightNumber;

        #region Public Constructors

        public PowerFunctionExpression(Token token, IList<Expression> parameters)
            :
            base(token, parameters)
        {
            // Count and type are validated during parsing, so Evaluate can use the two stored
            // INumber references without further checks.
            if (parameters.Count != 2)
                throw new ExpressionParserException("函数Power要求的参数个数为两个。", token);
            if (!(parameters[0] is INumber))
                throw new ExpressionParserException("函数Power的第一个参数必须数字。", token);
            if (!(parameters[1] is INumber))
                throw new ExpressionParserException("函数Power的第二个参数必须数字。", token);
            leftNumber = parameters[0] as INumber;
            rightNumber = parameters[1] as INumber;
        }

        #endregion Public Constructors

        #region Public Methods

        public double Evaluate(EvaluateContext context)
        {
            double leftValue = leftNumber.Evaluate(context);
            double rightValue = rightNumber.Evaluate(context);
            // Math.Pow follows IEEE rules: Power(2, 10) is 1024, Power(-8, 1/3) is NaN and
            // Power(0, -1) is positive infinity, and none of these throw.
            return Math.Pow(leftValue, rightValue);
        }

        #endregion
    }
}
