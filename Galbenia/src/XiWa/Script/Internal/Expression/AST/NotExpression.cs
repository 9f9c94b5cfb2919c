/*
 * Condition node that inverts another condition. The operand is checked once at construction and
 * then stored as an ICondition, so evaluation only negates the stored result.
 */
namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 非条件表达式
    /// </summary>
    public class NotExpression:Expression,ICondition
    {
        private ICondition conditionExpression;

        #region Public Constructors
        /// <summary>
        /// 初始化非条件表达式
        /// </summary>
        /// <param name="token">非条件表达式Token</param>
        /// <param name="expression">要取非的表达式</param>
        public NotExpression(Token token,Expression expression):base(token)
        {
            // A non-condition operand, such as a number, is rejected while the formula is parsed
            // and reported against this token, not during evaluation.
            if (!(expression is ICondition))
                throw new ExpressionParserException("条件取反表达式要求操作数为条件表达式。", token);
            conditionExpression = expression as ICondition;
        }

        #endregion Public Constructors

        #region Public Methods

        public bool Evaluate(EvaluateContext context)
        {
            return !conditionExpression.Evaluate(context);
        }

        #endregion
    }
}
