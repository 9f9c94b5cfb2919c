/*
 * Exception types for expression errors that carry the line and column where the problem was
 * found; the parser exception formats its message with that position, so a message can use {0} for
 * the line and {1} for the column.
 */
using System;
using Galbenia.XiWa.Script.Internal.Expression.AST;

namespace Galbenia.XiWa.Script.Internal.Expression
{
    public abstract class ExpressionBaseException : System.Exception
    {
        private int _Line;
        private int _Col;

        /// <summary>
        /// Constructors without a position leave Line and Col at 0.
        /// </summary>
        public ExpressionBaseException()
        {
        }

        public ExpressionBaseException(string message)
            : base(message)
        {

        }

        public ExpressionBaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ExpressionBaseException(string msg, int line, int col)
            : base(msg)
        {
            this._Line = line;
            this._Col = col;
        }

        public ExpressionBaseException(string msg, Token token)
            : base(msg)
        {
            _Line = token.Line;
            _Col = token.Col;
        }

        public int Col
        {
            get
            {
                return _Col;
            }
        }

        public int Line
        {
            get
            {
                return _Line;
            }
        }
    }

    /// <summary>
    /// 扫描表达式时引发的异常
    /// </summary>
    public class ExpressionParserException : ExpressionBaseException
    {
        public ExpressionParserException(string msg, int line, int col)
            : base(msg, line, col)
        {
        }

        /// <summary>
        /// string.Format is applied to msg, so a literal brace in a message must be doubled or this
        /// constructor throws FormatException.
        /// </summary>
        public ExpressionParserException(string msg, Token token)
            : base(string.Format(msg, token.Line, token.Col), token)
        {
        }

        public ExpressionParserException(string msg, Galbenia.XiWa.Script.Internal.Expression.AST.Expression expression)
            : base(string.Format(msg, expression.Line, expression.Col)
                     , expression.Line, expression.Col)
        {
        }
    }
}
