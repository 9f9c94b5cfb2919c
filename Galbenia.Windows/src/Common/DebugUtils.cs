namespace Galbenia.Windows.Common
{
	/// <summary>
	/// 调试输出
	/// </summary>
	public static class DebugUtils
	{
		/// <summary>
		/// 把值写进跟踪输出
		/// </summary>
		public static void TraceDump(object value)
		{
			System.Diagnostics.Trace.WriteLine(value);
		}
	}
}
