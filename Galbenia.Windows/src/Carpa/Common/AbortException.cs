using System;

namespace Carpa.Common
{
	/// <summary>
	/// 中止当前操作的异常，只显示其消息
	/// </summary>
	public class AbortException : Exception
	{
		/// <summary>
		/// 不显示消息的中止
		/// </summary>
		public AbortException()
			: base(string.Empty)
		{ }

		public AbortException(string message)
			: base(message)
		{ }
	}
}
