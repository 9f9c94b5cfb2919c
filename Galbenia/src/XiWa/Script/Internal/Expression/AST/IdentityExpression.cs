namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 表示标识符表达式的类，它表示一个标识符的值。
    /// </summary>
	public class IdentityExpression : Expression
	{
        /// <summary>
        /// 初始化 IdentityExpression 类的新实例
        /// </summary>
        /// <param name="token">用于初始化标识符表达式的 token</param>
        /// <remarks>一般情况下，token是一个标识符（Identity）</remarks>
		public IdentityExpression(Token token) :
            base (token.Line, token.Col)
		{
			// The text of the token is kept exactly as written, and this is the key later passed
			// to the context lookup.
			identity = token.Data;
		}

        ///<summary>
        /// 返回标识符字符串
        ///</summary>
		public string Identity
		{
			get{return identity;}
		}

		private string identity;
	}
}
