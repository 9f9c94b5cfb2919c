using System;
using System.Collections.Generic;

namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 表示取整函数表达式的类
    /// </summary>
	public class RoundFunctionExpression : MonocularNumberFunctionExpression, INumber
	{
        /// <summary>
        /// 初始化 RoundFunctionExpression 类的新实例
        /// </summary>
        /// <param name="token">用于初始化表达式主体的 token</param>
        /// <param name="parameters">用于初始化表达式主体的参数列表</param>
		public RoundFunctionExpression(Token token, IList<Expression> parameters) : 
            base (token, parameters)
		{
			// No operation
		}

        #region INumber Members

        /// <summary>
        /// 计算当表达式代表的值
        /// </summary>
        /// <param name="context">计算中用到的上下文数据</param>
        /// <returns></returns>
        public double Evaluate(EvaluateContext context)
        {
            // Midpoints round away from zero, so 2.5 gives 3 and -2.5 gives -3, unlike the
            // banker's rounding Math.Round uses by default.
            return Math.Round(Number.Evaluate(context), 0, MidpointRounding.AwayFromZero);
        }

        #endregion
    }
}
