/*
 * Resolves a function name read by the parser to the node type that implements it, and builds that
 * node by reflection. The static table is filled once and compares names case-insensitively.
 * CreateFunction looks up the token text and invokes the type's (Token, IList<Expression>)
 * constructor. It unwraps reflection's wrapper, so callers see the constructor's own exception.
 */
namespace Galbenia.IxveRix.Script.Internal.Expression.AST
{
    using System;
    using System.Collections.Generic;
    using Galbenia.XiWa.Script.Internal.Expression;
    using Galbenia.XiWa.Script.Internal.Expression.AST;

    public abstract class FunctionExpression :
        Expression, IFunction
    {
        private static IDictionary<string, Type> functions;
       
        /// <summary>
        /// 具体的方法
        /// </summary>
        private string functionName;

        static FunctionExpression()
        {
            // With OrdinalIgnoreCase, "if", "IF" and "If" all find the same entry; Add throws on a
            // repeated key, so each name can be registered only once.
            functions = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

            functions.Add("If", typeof(IFFunctionExpression));

            functions.Add("Trunc", typeof(TruncFunctionExpression));
            functions.Add("Round", typeof(RoundFunctionExpression));
            functions.Add("Abs", typeof(AbsFunctionExpression));
            functions.Add("Frac", typeof(FracFunctionExpression));
            functions.Add("Sqrt", typeof(SqrtFunctionExpression));
            functions.Add("Power", typeof(PowerFunctionExpression));

            // These five names share one node type, so the token text kept in FunctionName is what
            // tells them apart.
            functions.Add("Sum", typeof(BusinessFunctionExpression));
            functions.Add("Min", typeof(BusinessFunctionExpression));
            functions.Add("Max", typeof(BusinessFunctionExpression));
            functions.Add("Count", typeof(BusinessFunctionExpression));
            functions.Add("Average", typeof(BusinessFunctionExpression));            
        }

        protected FunctionExpression(Token token, IList<Expression> parameters)
            : base(token)
        {
            functionName = token.Data;
        }

        /// <summary>
        /// 具体的方法
        /// </summary>
        public string FunctionName
        {
            get { return functionName; }
        }

        public static FunctionExpression CreateFunction(Token token,
            IList<Expression> parameters)
        {
            Type t;

            if (!functions.TryGetValue(token.Data, out t))
            {
                throw new ExpressionParserException("没有找到函数名为“" + token.Data + "”的函数", token);
            }

            // GetConstructor finds only a public constructor with exactly these parameter types; a
            // registered type without one fails here each time that function is parsed.
            var definedConstructor = t.GetConstructor(new Type[] { typeof(Token), typeof(IList<Expression>) });
            if (definedConstructor == null)
            {
                throw new NotImplementedException("这个值不正常");
            }

            try
            {
                return definedConstructor.Invoke(new object[] { token, parameters }) as FunctionExpression;
            }
            catch (System.Reflection.TargetInvocationException ite)
            {
                // Invoke wraps any exception thrown by the constructor in
                // TargetInvocationException; rethrowing the inner one passes the real error up.
                throw ite.InnerException;
            }
            catch (Exception ex)
            {
                throw ex;
            }           
        }
    }
}
