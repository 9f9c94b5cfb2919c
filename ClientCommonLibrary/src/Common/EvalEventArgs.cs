/*
 * Event data that carries an expression string, given to the constructor, and a Message string
 * that starts null; both stay settable, so a handler can write a reply into Message for the code
 * that raised the event.
 */
using System;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 表达式求值事件参数
    /// </summary>
    public class EvalEventArgs : EventArgs
    {
        private string expressions;
        private string message;

        public EvalEventArgs(string Expressions)
        {
            this.Expressions = Expressions;
        }

        /// <summary>
        /// 表达式
        /// </summary>
        public string Expressions
        {
            get { return expressions; }
            set { expressions = value; }
        }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }
}
