using System;

namespace Carpa.Common
{
	/// <summary>
	/// 中止当前操作的异常，只显示其消息
	/// </summary>
	public class AbortException : Exception
	{
		public AbortException()
		{ }

		public AbortException(string message)
			: base(message)
		{ }
	}
}
