/*
 * Carries an expression string, set at construction, through an event, plus a Message that stays
 * null until some code assigns it.
 */
using System;

namespace ServerCommonLibrary.Common
{
    public class EvalEventArgs : EventArgs
    {
        private string _expressions;
        private string _message;


        /// <summary>
        /// Only Expressions is set here, and both properties stay writable afterwards.
        /// </summary>
        public EvalEventArgs(string Expressions)
        {
            this.Expressions = Expressions;
        }

        public string Expressions
        {
            get { return _expressions; }
            set { _expressions = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}
