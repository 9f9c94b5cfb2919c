using System;

namespace Galbenia.Expressions
{
    /// <summary>Thrown when a formula cannot be evaluated.</summary>
    public class ExpressionException : Exception
    {
        public ExpressionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
