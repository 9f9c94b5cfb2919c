using System;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 表示数值型表达式的类
    /// </summary>
	public class NumberExpression : Expression, INumber
	{
        /// <summary>
        /// 初始化 NumberExpression 类的新实例
        /// </summary>
        /// <param name="token">用于初始化数值型表达式的 token</param>
        public NumberExpression(Token token) :
            this(token, false)
        {
        }

        /// <summary>
        /// 初始化 NumberExpression 类的新实例
        /// </summary>
        /// <param name="token">用于初始化数值型表达式的 token</param>
        /// <param name="isNagitive">表示表达式是否为负数，其中 true 为表达式代表一个负数</param>
        public NumberExpression(Token token, bool isNagitive) :
            this(token.Line, token.Col, token.Data, isNagitive)
        {
        }

        /// <summary>
        /// 初始化 NumberExpression 类的新实例
        /// </summary>
        /// <param name="line">行号</param>
        /// <param name="col">列号</param>
        /// <param name="data">数值的字符串表示</param>
        /// <remarks>要初始化的对象所代表的表达式的值是非负数</remarks>
		public NumberExpression(int line, int col, string data) :
            this(line, col, data, false)
		{
		}

        /// <summary>
        /// 初始化 NumberExpression 类的新实例
        /// </summary>
        /// <param name="line">行号</param>
        /// <param name="col">列号</param>
        /// <param name="data">数值的字符串表示</param>
        /// <param name="isNagitive">表示表达式是否为负数，其中 true 为表达式代表一个负数</param>
        public NumberExpression(int line, int col, string data, bool isNagitive) :
            this(line, col, GetDoubleValue(data), isNagitive)
        {
        }

        /// <summary>
        /// 初始化 NumberExpression 类的新实例
        /// </summary>
        /// <param name="line">行号</param>
        /// <param name="col">列号</param>
        /// <param name="number">当前实例所代表的数值型表达式的值</param>
        /// <remarks>要初始化的对象所代表的表达式的值是非负数</remarks>
        public NumberExpression(int line, int col, double number) :
            base (line, col)
        {
            this.number = number;
        }

        /// <summary>
        /// 初始化 NumberExpression 类的新实例
        /// </summary>
        /// <param name="line">行号</param>
        /// <param name="col">列号</param>
        /// <param name="number">当前实例所代表的数值表达式的值</param>
        /// <param name="isNagitive">表示表达式是否为负数，其中 true 为表达式代表一个负数</param>
        public NumberExpression(int line, int col, double number, bool isNagitive) :
            base (line, col)
        {
            if (isNagitive)
            {
                number *= -1;
            }
            this.number = number;
        }

        /// <summary>
        /// 表示当前实例所代表的表达式是非负数还是负数。
        /// </summary>
        /// <value>true，表达式是负数；false，表达式是非负数</value>
        public bool IsNegative
        {
            get 
            {
                // A value of zero, including -0.0, is never reported as negative.
                return Math.Sign(number) == -1;
            }
            set
            {
                // Only the sign changes and the magnitude is kept. Setting this on zero has no
                // effect.
                number = (value ? -1 : 1) * Math.Abs(number);
            }
        }

        /// <summary>
        /// 获取表达式的数值化值
        /// </summary>
        /// <value>表达式数值化后的值</value>
        public double Number
        {
            get { return number; }
        }

        #region INumber Members
        /// <summary>
        /// 计算当前表达式的数值化的值
        /// </summary>
        /// <param name="context">计算表达式的值时需要的上下文环境</param>
        /// <returns>计算的结果</returns>
        public double Evaluate(EvaluateContext context)
        {
            return number;
        }

        #endregion

        /// <summary>
        /// 把字符转化为数值
        /// </summary>
        /// <param name="data">字符串表示</param>
        /// <returns>数值</returns>
        public static double GetDoubleValue(string data)
        {
            // This limits the text length, not the number of digits, so a sign or a decimal point
            // counts too. The error position is given as 0,0 because this method has no token.
            if (data.Length >= 15)
            {
                throw new ExpressionParserException("数字的长度不能超过14位有效数字。", 0, 0);

            }
            return Convert.ToDouble(data);
        }

        private double number;

	}
}
