/*
 * Parses an expression once at construction, keeping the tree and the field names the parser
 * collected, and evaluates it against business data and optional variables. Evaluate returns null
 * unless the root is numeric, "****" when the evaluation context is flagged secret, 0 for infinite
 * or NaN results, and the double otherwise.
 */
using System.Collections.Generic;
using System.Data;
using Galbenia.XiWa.Script.Internal.Expression.AST;
using Galbenia.Expressions;
using Galbenia.IxveRix.Script.Internal.Expression;

namespace Galbenia.XiWa.Script.Internal.Expression
{
	internal class StrongExpression
	{
		Galbenia.XiWa.Script.Internal.Expression.AST.Expression expression;
		private XWBusinessStatData busData;
		private IList<string> fields;

		/// <summary>
		/// Without business data, a business data object built over a null table is used.
		/// </summary>
		public StrongExpression(string expression)
			: this(expression, new XWBusinessStatData((DataTable)null))
		{
		}
		private string expressionText = string.Empty;

		public StrongExpression(string expression, XWBusinessStatData busData)
		{
			expressionText = expression;
			this.busData = busData;
			ExpressionParser analyzer = new ExpressionParser(expression);
			this.expression = analyzer.Parse();
			this.fields = analyzer.Fields;
		}

		public string ExpressionText
		{
			get
			{
				return expressionText;
			}
		}

		public IList<string> Fields
		{
			get { return fields; }
		}

		public object Evaluate()
		{
			return Evaluate(null);
		}

		public object Evaluate(IVariableHolder variableHolder)
		{
			if (!(expression is INumber))
			{
				return null;
			}

			INumber number = expression as INumber;            
            EvaluateContext context = new EvaluateContext(busData, variableHolder);
            double result = number.Evaluate(context);
			
			if (context.IsSecret)
			{
				return "****";
			}
			else if (double.IsInfinity(result) || double.IsNaN(result))
			{
				return 0;
			}
			else
			{
				return result;
			}
		}
	}
}
