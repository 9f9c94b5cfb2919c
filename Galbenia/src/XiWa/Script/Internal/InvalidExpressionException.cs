using System;
using System.Runtime.Serialization;

namespace Galbenia.XiWa.Script.Internal
{
    /// <summary>
    /// 无效表达式异常类，当初始化或计算一个无效的表达式时抛出此异常。
    /// </summary>
    public class InvalidExpressionException : Exception
    {
        /// <summary>
        /// 初始化 InvalidExpressionException 的新实例
        /// </summary>
        public InvalidExpressionException()
        {
        }

        /// <summary>
        ///  初始化 InvalidExpressionException 的新实例。
        /// </summary>
        /// <param name="message">包含异常原因描述的错误信息</param>
        public InvalidExpressionException(String message):
            base(message)
        {
        }
        
        /// <summary>
        /// 初始化 InvalidExpressionException 的新实例。
        /// </summary>
        /// <param name="message">包含异常原因描述的错误信息</param>
        /// <param name="innerException">导致当前异常的异常</param>
        public InvalidExpressionException(String message, Exception innerException):
            base(message, innerException)
        {
        }

        /// <summary>
        /// 初始化 InvalidExpressionException 的新实例。
        /// </summary>
        /// <param name="info">保存序列化对象数据的对象</param>
        /// <param name="context">有关源或目标的上下文信息</param>
        protected InvalidExpressionException(SerializationInfo info, StreamingContext context):
            base(info, context)
        {
        }
    }
}
