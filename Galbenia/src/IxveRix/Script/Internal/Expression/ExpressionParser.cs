/*
 * Recursive-descent parser that turns the tokens of an ExpressionLexer into an Expression tree and
 * records each distinct variable name it reads. Precedence runs from loosest to tightest: Or, And,
 * Not(...), one optional comparison (>, <, =), + and -, * and /, then factors. Factors are
 * bracketed expressions, variables, function calls and signed numbers. The binary levels share
 * GetLeftCombineExpression, which folds operators left to right and builds the node type mapped to
 * each token kind by reflection. Parse primes the lookahead and then requires the whole input to
 * be consumed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Galbenia.IxveRix.Script.Internal.Expression
{
	using Galbenia.IxveRix.Script.Internal.Expression.AST;
	using Galbenia.XiWa.Script.Internal.Expression;
	using Galbenia.XiWa.Script.Internal.Expression.AST;

    //value = 1 + 2 * 3/5
    //sum((TotalPrice)/0.1)
	internal class ExpressionParser
	{
        /// <summary>
        /// Readable names for token kinds, filled by the static constructor and read only by
        /// GetKindName when building error messages.
        /// </summary>
        private static IDictionary<TokenKind, string> kindNames;

        
        

		static ExpressionParser()
		{
            //错误信息的翻译
            kindNames = new Dictionary<TokenKind, string>();
            _InitKindNames(kindNames);
            
		}

        static void _InitKindNames(IDictionary<TokenKind, string> kindNames)
        {
            if (kindNames == null) return;
            kindNames.Clear();
            kindNames.Add(TokenKind.EOF, "结束标记");
            kindNames.Add(TokenKind.Numberic, "数字");
            kindNames.Add(TokenKind.Double, "浮点数");
            kindNames.Add(TokenKind.Integer, "整数");
            kindNames.Add(TokenKind.Function, "函数");
            kindNames.Add(TokenKind.Identity, "标识符");
            kindNames.Add(TokenKind.Plus, "“+”号");
            kindNames.Add(TokenKind.Sub, "“-”号");
            kindNames.Add(TokenKind.Multi, "“*”号");
            kindNames.Add(TokenKind.Division, "“/”号");
            kindNames.Add(TokenKind.Power, "“^”号");
            kindNames.Add(TokenKind.Mod, "“%”号");
            kindNames.Add(TokenKind.LParen, "“(”号");
            kindNames.Add(TokenKind.RParen, "“)”号");
            kindNames.Add(TokenKind.Comma, "“,”号");
            kindNames.Add(TokenKind.Quotation, "“\"”号");
            kindNames.Add(TokenKind.String, "字符串");
            kindNames.Add(TokenKind.StringStart, "字符串开始标记");
            kindNames.Add(TokenKind.StringEnd, "字符串结束标记");
            kindNames.Add(TokenKind.StringText, "字符串结束标记");
        }

        private ExpressionParser() : this("")
        {

        }

        public ExpressionParser(string data)
            : this(new ExpressionLexer(data))
        {
            // Parse replaces this list with a new one, so names from an earlier parse do not carry
            // over.
            fields = new List<string>();
        }

        private ExpressionLexer lexer;
        private Expression expression;
        private IList<string> fields;
        private Token current;
        private Token peek = null;

        /// <summary>
        /// A parser built straight from a lexer has no field list until Parse creates one, so
        /// Fields is null before parsing.
        /// </summary>
        public ExpressionParser(ExpressionLexer lexer)
        {
            this.lexer = lexer;
        }

        #region "属性"
        public Token Current
        {
            get { return current; }
            set { current = value; }
        }

        public Token Peek
        {
            get { return peek; }            
        }

        public IList<string> Fields
        {
            get { return fields; }
        }
        #endregion
        /// <summary>
        /// 如果不是表达式将抛出ExpressionParserException异常
        /// </summary>
        public Expression Parse()
        {
            // Every rule below treats current as its one-token lookahead and calls Consume to move
            // past it, so current must be loaded before the first rule runs.
            Consume();//首先读取第一个token
            fields = new List<string>();
            expression = GetExpression();
            //检查下是不是把全部都读完了，如果没有读完那么就是错误的表达式
            if (Current.TokenKind != TokenKind.EOF)
            {
                throw new ExpressionParserException("表达式错误。", Current);
            }
            return expression;
        }

        /// <summary>
        /// 读取下一个词
        /// </summary>
        private Token Consume()
        {
            // Returns the token being left behind, not the new current one; peek is refreshed to
            // the token that follows the new current.
            Token t = this.current;
            //读取下一个
            current = lexer.Next();
            peek = lexer.Peek();
            return t;
        }

        /*如果读到的current不是期待的类型，将抛出异常*/
        private Token Consume(TokenKind kind)
        {
            // The check is made on the token just passed over, so on a mismatch that token is
            // already consumed and the reported line and column are those of the token after it.
            Token t = Consume();
            if (t.TokenKind != kind)
            {                 
                throw new ExpressionParserException(
                    string.Format("解析表达式时在{0}行{1}列发现错误：需要{2}。",
                    this.current.Line, this.current.Col, GetKindName(kind), GetKindName(this.current.TokenKind)),
                    this.current.Line, this.current.Col);
            }
            return t;
        }

        /// <summary>
        /// 获得你要看的token kind的翻译
        /// </summary>
        private string GetKindName(TokenKind kind)
        {
            // Kinds missing from the table, such as Or, And, Not or the comparison kinds, give an
            // empty name in messages.
            string s = string.Empty;
            if(kindNames.TryGetValue(kind, out s))
                return s;
            return string.Empty; 
        }

        /// <summary>
        /// Also used for bracketed parts and for each function argument, so those may hold full
        /// conditions, not just arithmetic.
        /// </summary>
        private Expression GetExpression()
        {
            return this.GetConditionExpression();
        }

        private Expression GetConditionExpression()
        {
            return GetOrConditionExpression();
        }

        private Expression GetOrConditionExpression()
        {

            IDictionary<TokenKind, Type> parserDefine = new Dictionary<TokenKind, Type>();
            parserDefine.Add(TokenKind.Or, typeof(OrConditionExpression));
            // Or binds loosest: each of its operands is an And chain, so A Or B And C parses as A
            // Or (B And C), folded left to right.
            return GetLeftCombineExpression(parserDefine, new Func<Expression>(GetAndConditionExpression));
        }

        private Expression GetAndConditionExpression()
        {
            IDictionary<TokenKind, Type> parserDefine = new Dictionary<TokenKind, Type>();
            parserDefine.Add(TokenKind.And, typeof(AndConditionExpression));
            return GetLeftCombineExpression(parserDefine, new Func<Expression>(GetNotConditionExpression));
        }

        private Expression GetNotConditionExpression()
        {
            // Not is accepted only when a bracketed condition follows; without the opening
            // parenthesis Consume(LParen) throws.
            if (this.Current.TokenKind == TokenKind.Not)
            {
                Token op = Consume();
                this.Consume(TokenKind.LParen);
                Expression expr = GetConditionExpression();
                expr.HasParentheses = true;                
                this.Consume(TokenKind.RParen);
                return new NotExpression(op, expr);
            }
            return GetCompareExpression();
        }

        /// <summary>
        /// 比较运算符
        /// </summary>
        private Expression GetCompareExpression()
        {
            // At most one comparison is taken, and its operands are arithmetic only: in 1 < 2 < 3
            // the second < is left as current and is rejected once it reaches Parse or a
            // closing-parenthesis check.
            Expression left =  GetNumberExpression();

            if (this.Current.TokenKind == TokenKind.Greater)
            {
                Consume();
                return new GreaterConditionExprssion(left,  GetNumberExpression());
            }
            else if (this.Current.TokenKind == TokenKind.Less)
            {
                Consume();
                return new LessConditionExprssion(left, GetNumberExpression());
            }
            else if (this.Current.TokenKind == TokenKind.Equal)
            {
                Consume();
                return new EqualCompareConditionExprssion(left, GetNumberExpression());
            }
            return left;            
        }
       
        /// <summary>
        /// 返回的时候右边必须是一个“term” 就是最基本的单位：
        /// identity,数字，函数，括号括起来的表达式
        /// </summary>
        private Expression GetNumberExpression()
        {
            Expression left = GetAddSubExpression();
            return left;
        }

        private Expression GetAddSubExpression()
        {
            Dictionary<TokenKind,Type> dict = new Dictionary<TokenKind,Type>();
            dict.Add(TokenKind.Plus, typeof(PlusNumberExpression));
            dict.Add(TokenKind.Sub, typeof(SubNumberExpression));
            //增加投机取巧的方法：从左边开始合并，看起来还是比较合理的吧～大部分情况下没有问题
            return GetLeftCombineExpression(dict, new Func<Expression>(GetMultiDivExpression));
        }
        private Expression GetMultiDivExpression()
        {
            Dictionary<TokenKind,Type> dict = new Dictionary<TokenKind,Type>();
            dict.Add(TokenKind.Multi, typeof(MultiNumberExpression));
            dict.Add(TokenKind.Division, typeof(DivisionNumberExpression));
            // Multiplication and division sit one level tighter, so 1 + 2 * 3 builds Plus(1,
            // Multi(2, 3)) and 8 / 4 / 2 builds Division(Division(8, 4), 2).
            return GetLeftCombineExpression(dict, new Func<Expression>(GetFactorExpression));
        }

        private Expression GetFactorExpression()
        {
            // Any full expression may sit inside the brackets, including conditions;
            // HasParentheses is set only after the closing parenthesis has been consumed.
            if (this.Current.TokenKind == TokenKind.LParen)
            {                
                Consume();
                Expression expr = this.GetExpression();
                Consume(TokenKind.RParen);
                expr.HasParentheses = true;
                return expr;
            }
            if (this.Current.TokenKind == TokenKind.String)
            {
                throw new ExpressionParserException("表达式中不支持字符串", Current);
            }
            if (this.Current.TokenKind == TokenKind.Identity)
            {
                return GetIdentity();
            }

            return GetNumber();
        }


        /// <summary>
        /// 读取一个标识符：标识符有两种形式
        /// 1：系统内置IF等函数,如 if((a>3),4,5)之类的。
        /// 2：字段变量，如 allprice
        /// </summary>
        private Expression GetIdentity()
        {
            // The name is consumed first so that the token after it decides the form: a following
            // ( makes a function call, anything else a variable.
            Token token = Consume();
            if (this.Current.TokenKind == TokenKind.LParen)
            {
                //方法
                Consume();
                IList<Expression> parameters = GetArguments();
                Consume(TokenKind.RParen);
                // Unknown names are rejected inside CreateFunction, after all arguments have
                // already been parsed.
                FunctionExpression expr = FunctionExpression.CreateFunction(token, parameters);
                return expr;
            }
            else
            {
                //变量
                if(!fields.Contains(token.Data))
                {
                    fields.Add(token.Data);
                }
                IdentityNumberExpression expr = new IdentityNumberExpression(token);
                return expr;
            }
        }

        private Expression GetNumber()
        {
            // lexer.Peek() looks at the token after current, so with current 3 in 1*3AB the
            // identifier AB that follows triggers this error.
            if (lexer.Peek().TokenKind == TokenKind.Identity)
            {
                //此种情况说明表达式中是1*3AB这种格式，表达式中的字段只能是AB这种样式，不能以数字开头
                throw new ExpressionParserException("解析表达式时在{0}行{1}列错误：数字后边只能跟运算符或括号，不能是其它字符。如果想输入一个字段，请注意字段名不能以数字打头。", Current);
            }
            // A sign is folded into the number itself, so 1 - -2 parses as Sub(1, a negative
            // NumberExpression of 2); a sign before anything other than a numeric literal, as in
            // -(a), is rejected.
            if (this.Current.TokenKind == TokenKind.Sub || this.Current.TokenKind == TokenKind.Plus)
            {
                bool negative = this.Consume().TokenKind == TokenKind.Sub;
                if (this.Current.TokenKind == TokenKind.Numberic)
                {
                    Token op = Consume();
                    return new NumberExpression(op, negative);
                }
                throw new ExpressionParserException("表达式语法错误：出现负号但是后边的操作数不是数字。", Current);
            }
            if (this.Current.TokenKind == TokenKind.Numberic)
            {
                Token op = Consume();
                return new NumberExpression(op);
            }
            throw new ExpressionParserException("表达式语法错误：在{0}行{1}列读取操作数时出现不可预期的字符。", Current);
        }
        private IList<Expression> GetArguments()
        {
            //读取方法的参数:注意，这些参数都应该是数字，逗号，包含函数的字符串表达式
            if (this.Current.TokenKind == TokenKind.RParen)
            {
                return new List<Expression>();
            }

            List<Expression> parameters = new List<Expression>();

            while (true)
            {
                // The loop stops at the first token that is not a comma, leaving the closing
                // parenthesis for GetIdentity to consume.
                Expression expr = this.GetExpression();
                parameters.Add(expr);

                if (this.Current.TokenKind != TokenKind.Comma)
                    break;

                this.Consume(TokenKind.Comma);
            }
            return parameters;
        }

        /// <summary>
        /// Declared inside the class, this delegate is what the name Func&lt;TResult&gt; refers to
        /// throughout the parser, in place of System.Func&lt;TResult&gt;.
        /// </summary>
        private delegate TResult Func<TResult>();
        private Expression GetLeftCombineExpression(
            IDictionary<TokenKind, Type> dict,
            Func<Expression> func)
        {
            // The operand rule runs first. Then, while current is one of the table's operator
            // kinds, the operator is consumed, the next operand is parsed with the same rule, and
            // both are wrapped in the mapped type, so A + B + C ends as Plus(Plus(A, B), C).
            Expression left = func.Invoke();
            while (dict.ContainsKey(this.Current.TokenKind))
            {
                Type t;
                if (!dict.TryGetValue(this.Current.TokenKind, out t))
                {
                    throw new System.InvalidProgramException();
                }
                this.Consume();
                
                // Each mapped type needs a public (Expression, Expression) constructor; without
                // one the first use of that operator throws InvalidProgramException.
                var definedConstructor = t.GetConstructor(new Type[] { typeof(Expression), typeof(Expression) });
                if (definedConstructor == null)
                {
                    throw new System.InvalidProgramException();
                }
                try
                {
                    // The argument array is built before Invoke, so the right operand is fully
                    // parsed before the node is constructed.
                    left = definedConstructor.Invoke(new object[] { left, func.Invoke() }) as Expression;
                }
                catch (System.Reflection.TargetInvocationException ite)
                {
                    throw ite.InnerException;
                }
            }
            return left;
        }
		
	}
}
