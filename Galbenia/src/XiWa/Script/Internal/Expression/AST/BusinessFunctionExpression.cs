/*
 * Defines expression tree nodes for a numeric-condition language: an equality condition, a base
 * for functions with exactly one parameter, a business function that reads a field value from the
 * evaluation context, a base for one-parameter functions taking a number, and an absolute-value
 * function. Constructors check parameter counts and kinds while the tree is built, so Evaluate can
 * use the stored parameter without further checks. Every Evaluate takes the same EvaluateContext
 * and passes it down to child expressions.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script;
using Galbenia.IxveRix.Script.Internal.Expression.AST;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// Compares the two numbers with exact double equality.
    /// </summary>
    public class EqualCompareConditionExprssion : CompareConditionExprssion,ICondition
    {
        public EqualCompareConditionExprssion(Expression left, Expression right)
            : base(left,right)
        {}

        public bool  Evaluate(EvaluateContext context)
        {
            // C# evaluates the left operand before the right, so the left expression always runs
            // first against the context.
            return LeftNumber.Evaluate(context) == RightNumber.Evaluate(context);
        }
    }

    /// <summary>
    /// Function expression that must have exactly one parameter; any other count is a parse error.
    /// </summary>
    public abstract class MonocularFunctionExpression : FunctionExpression
    {
        private Expression firstExpression;

        public MonocularFunctionExpression(Token token, IList<Expression> parameters)
            : base(token, parameters)
        {
            // Zero or two or more parameters fail here, before parameters[0] is read, so derived
            // constructors can read parameters[0] without their own count check.
            if (parameters.Count != 1)
            {
                throw new ExpressionParserException(string.Format("函数“{0}”的参数要求为1个。",this.FunctionName), token);
            }
            this.firstExpression = parameters[0];
        }

        public Expression FirstParameters
        {
            get
            {
                return this.firstExpression;
            }
        }

    }

    /// <summary>
    /// Business function whose one parameter must be a field name; the value is read from the
    /// business data by field and function name.
    /// </summary>
    public class BusinessFunctionExpression : MonocularFunctionExpression,INumber
    {
        private string fieldName;

        public BusinessFunctionExpression(Token token, IList<Expression> parameters)
            : base(token, parameters)
        {
            // The check runs after the base constructor, so the list is known to hold one item. A
            // null item also fails here because the type test is false. This throws
            // InvalidOperationException rather than ExpressionParserException, so no token goes
            // with the error.
            if (!(this.FirstParameters is IdentityExpression))
            {
                throw new InvalidOperationException(String.Format("业务函数{0}要求参数为一个字段，请确认。", this.FunctionName));
            }

            // The identifier's text is kept as the field name used at evaluation.
            this.fieldName = (this.FirstParameters as IdentityExpression).Identity;

        }

        public string FieldName
        {
            get
            {
                return this.fieldName;
            }
        }

        public double  Evaluate(EvaluateContext context)
        {
 	         // The data is looked up by field name first, then by this function's name. For
 	         // example, function F applied to Amount reads BusData["Amount", "F"].
 	         return context.BusData[this.fieldName,this.FunctionName];
        }
    }

    /// <summary>
    /// One-parameter function whose parameter must be a numeric expression, checked when parsing.
    /// </summary>
    public abstract class MonocularNumberFunctionExpression:MonocularFunctionExpression
    {
        INumber number;

        public MonocularNumberFunctionExpression(Token token, IList<Expression> parameters)
            :base(token,parameters)
        {
            // The base constructor has already ensured exactly one parameter, so index 0 exists.
            Expression expression = parameters[0];

            if (!(expression is INumber))
            {
                throw new ExpressionParserException(string.Format("函数“{0}”要求参数为数字。",token.Data),token);
            }

            // The parameter is kept as INumber so Evaluate can call it without casting on each
            // use.
            this.number = expression as INumber;
        }

        public INumber Number
        {
            get
            {
                return this.number;
            }
        }
        

    }

    public class AbsFunctionExpression : MonocularNumberFunctionExpression, INumber
    {
        public AbsFunctionExpression(Token token, IList<Expression> parameters)
            : base(token, parameters)
        { 
        
        }

        public double  Evaluate(EvaluateContext context)
        {
            // For example, an inner value of -3.5 gives 3.5.
            return Math.Abs(this.Number.Evaluate(context));
        }
    }

    


}
