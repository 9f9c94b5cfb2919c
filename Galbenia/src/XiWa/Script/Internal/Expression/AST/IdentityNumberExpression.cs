namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 标识数值型表达式的类。它表示一个字段或变量的数值
    /// </summary>
	public class IdentityNumberExpression : IdentityExpression, INumber
	{
        /// <summary>
        /// 初始化 IdentityNumberExpression 类的新实例
        /// </summary>
        /// <param name="token">用于初始化标识符表达式的token</param>
		public IdentityNumberExpression(Token token) :
            base(token)
		{
		}

        #region INumber Members

        /// <summary>
        /// 计算当前表达式的值
        /// </summary>
        /// <param name="context">计算表达式的值时需要的上下文环境</param>
        /// <returns>计算的结果</returns>
        public double Evaluate(EvaluateContext context)
        {
            // Looking up the value, including what happens for an unknown name, is left entirely
            // to EvaluateContext.
            return context.GetValue(Identity);
        }

        #endregion
    }
}
