namespace Galbenia.XiWa.Script.Internal.Expression.AST
{
    /// <summary>
    /// 运行时参数叶节点
    /// </summary>
    public class Parameter:Expression
    {
        /// <summary>
        /// 初始化运行时参数
        /// </summary>
        /// <param name="token">参数对应的标记</param>
        public Parameter(Token token):base(token.Line,token.Col)
        {
        }
    }
}
