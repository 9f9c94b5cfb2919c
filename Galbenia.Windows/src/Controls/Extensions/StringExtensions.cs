using System;

namespace Galbenia.Windows.Controls.Extensions
{
	/// <summary>
	/// 字符串的扩展方法
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// 以 format 为格式填入 args，同 string.Format
		/// </summary>
		public static string FormatWith(this string format, params object[] args)
		{
			return string.Format(format, args);
		}

		/// <summary>
		/// 同 FormatWith
		/// </summary>
		public static string FormatEx(this string format, params object[] args)
		{
			return FormatWith(format, args);
		}

		/// <summary>
		/// 同 string.IsNullOrEmpty
		/// </summary>
		public static bool IsNullOrEmptyEx(this string value)
		{
			return string.IsNullOrEmpty(value);
		}
	}
}
