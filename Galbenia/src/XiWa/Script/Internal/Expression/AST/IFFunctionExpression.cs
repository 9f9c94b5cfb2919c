/*
 * Expression node for the three-argument IF function. The parser hands it a token and a parameter
 * list, and the constructor validates them. Evaluation then picks one of two numeric branches
 * according to a condition.
 */
using System.Collections.Generic;
using Galbenia.IxveRix.Script.Internal.Expression.AST;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    public class IFFunctionExpression : FunctionExpression, INumber
    {
        private ICondition condition;
        private INumber firstNumber;
        private INumber secondNumber;

        public IFFunctionExpression(Token token, IList<Expression> parameters)
            : base(token, parameters)
        {
            // Validation runs before the as-casts below, so none of the fields can end up null. A
            // malformed call fails at parse time and reports the function's token.
            CheckParameters(token,parameters);
            condition = parameters[0] as ICondition;
            firstNumber = parameters[1] as INumber;
            secondNumber = parameters[2] as INumber;
        }

        public double Evaluate(EvaluateContext context)
        {
            // Only the chosen branch is evaluated; the other branch is never computed.
            if (condition.Evaluate(context))
            {
                return firstNumber.Evaluate(context);
            }
            return secondNumber.Evaluate(context);
        }

        /// <summary>
        /// The count is checked first and then each slot in order, so the first mismatch decides
        /// which error message is thrown.
        /// </summary>
        private static void CheckParameters(Token token, IList<Expression> parameters)
        {
            if (parameters.Count != 3)
            {
                throw new ExpressionParserException("IF函数要求的参数为3个，请确认。", token);
            }
            if (!(parameters[0] is ICondition))
            {
                throw new ExpressionParserException("IF函数的第一个参数必须为条件或条件表达式。", token);
            }
            if (!(parameters[1] is INumber))
            {
                throw new ExpressionParserException("IF函数的第二个参数必须为数字或数字表达式。", token);
            }
            if (!(parameters[2] is INumber))
            {
                throw new ExpressionParserException("IF函数的第三个参数必须为数字或数字表达式。", token);
            }
        }
    }
}
