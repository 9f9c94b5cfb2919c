/*
 * Defines the two-operand nodes of the expression tree. BinocularExpression holds both operands
 * and takes its position from the left one. BinocularConditionExprssion also requires both
 * operands to be ICondition and keeps typed references to them. OrConditionExpression evaluates
 * the two as a logical OR.
 */
using Galbenia.Expressions;
using Galbenia.XiWa.Script.Internal.Expression.AST;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
	public abstract class BinocularExpression : Expression
	{
		private Expression leftExpression;
		private Expression rightExpression;
		
		/// <summary>
		/// Passing left to the base constructor makes the node report the left operand's line and
		/// column.
		/// </summary>
		public BinocularExpression(Expression left, Expression right)
			: base(left)
		{
			this.leftExpression = left;
			this.rightExpression = right;
		}

		public Galbenia.XiWa.Script.Internal.Expression.AST.Expression LeftExpression
		{
			get
			{
				return leftExpression;
			}
		}

		public Galbenia.XiWa.Script.Internal.Expression.AST.Expression RightExpression
		{
			get
			{
				return rightExpression;
			}
		}
	}

    public class BinocularConditionExprssion : BinocularExpression
    {
        private ICondition leftCondition;
        private ICondition rightCondition;

        /// <summary>
        /// Throws ExpressionParserException at the position of whichever operand is not a
        /// condition, checking left first.
        /// </summary>
        public BinocularConditionExprssion(Expression left, Expression right)
            : base(left, right)
        {
            if (!(left is ICondition))
            {
                throw new ExpressionParserException("双目条件运算符要求操作数为条件表达式。",left);
            }
            if (!(right is ICondition))
            {
                throw new ExpressionParserException("双目条件运算符要求操作数为条件表达式。",right);
            }
            this.leftCondition = left as ICondition;
            this.rightCondition = right as ICondition;
        }

        public ICondition LeftCondition
        {
            get
            {
                return leftCondition;
            }
        }

        public ICondition RightCondition
        {
            get
            {
                return rightCondition;
            }
        }

    }

    /// <summary>
    /// 或逻辑表达式
    /// </summary>
    public class OrConditionExpression : BinocularConditionExprssion, ICondition
    {
        public OrConditionExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// 对表达式进行取值
        /// </summary>
        /// <returns>结果值</returns>
        public bool Evaluate(EvaluateContext context)
        {
            // C# || short-circuits, so the right condition is not evaluated when the left one is
            // true.
            return this.LeftCondition.Evaluate(context) || this.RightCondition.Evaluate(context);
        }
    }
}
