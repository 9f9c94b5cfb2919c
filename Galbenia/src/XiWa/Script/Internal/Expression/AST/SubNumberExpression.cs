/*
 * Subtraction node whose two operands are supplied as numbers by the binary base class and
 * combined only at evaluation time.
 */
namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 减法表达式
    /// </summary>
    public class SubNumberExpression:BinocularNumberExpression,INumber
    {
        #region Public Constructors

        /// <summary>
        /// 初始化减法表达式
        /// </summary>
        /// <param name="left">被减数</param>
        /// <param name="right">减数</param>
        public SubNumberExpression(Expression left,Expression right):base(left,right ) 
        {
        }

        #endregion Public Constructors

        #region Public Methods
        /// <summary>
        /// 获取当前减法表达式的结果
        /// </summary>
        public double Evaluate(EvaluateContext context)
        {
            // Operands are evaluated left then right as doubles, so 7 - 2.5 yields 4.5, and a
            // result beyond the double range becomes infinity instead of throwing.
            double left = LeftNumber.Evaluate(context);
            double right = RightNumber.Evaluate(context);
            return left - right;
        }

        #endregion
    }
}
