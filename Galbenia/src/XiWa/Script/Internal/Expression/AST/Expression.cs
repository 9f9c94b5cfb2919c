/*
 * Gives every expression tree node a source position: Element stores line and column, and
 * Expression copies them from a token, from another expression or from explicit values, and
 * records whether the node was written in parentheses.
 */
namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
	public class Element
	{
		private int line;
		private int col;

		public Element(int line, int col)
		{
			this.line = line;
			this.col = col;
		}

		public int Col
		{
			get
			{
				return col;
			}
		}

		public int Line
		{
			get
			{
				return line;
			}
		}
	}

	public abstract class Expression : Element
	{
		private bool hasParentheses;

		public Expression(Token token)
			: base(token.Line, token.Col)
		{
		}

		public Expression(Expression expression)
			: base(expression.Line, expression.Col)
		{
		}

		public Expression(int line, int col)
			: base(line, col)
		{
		}

		public bool HasParentheses
		{
			get
			{
				return hasParentheses;
			}
			set
			{
				hasParentheses = value;
			}
		}
	}
}
