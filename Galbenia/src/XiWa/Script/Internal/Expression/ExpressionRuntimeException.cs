/*
 * Adds no state of its own. Its constructors pass the message, position or token, and inner
 * exception to ExpressionBaseException, so catching this type singles out failures raised while a
 * formula is evaluated.
 */
using System;

namespace Galbenia.XiWa.Script.Internal.Expression
{
    /// <summary>
    /// 表达式运行时出现错误时抛出该异常
    /// </summary>
    public class ExpressionRuntimeException : ExpressionBaseException
    {
        public ExpressionRuntimeException(string msg) : base(msg)
        {

        }

        public ExpressionRuntimeException(string msg, int line, int col)
            : base(msg, line, col)
        {
        }

        public ExpressionRuntimeException(string msg, Exception innerException,
            int line, int col)
            : base(msg, innerException)
        {
        }

        public ExpressionRuntimeException(string msg, Token token)
            : base(msg, token)
        {
        }
    }
}
