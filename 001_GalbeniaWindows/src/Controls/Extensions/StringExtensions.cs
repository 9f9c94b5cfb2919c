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

		/// <summary>
		/// 日期文字（如 yyyy-MM-dd）转为日期；空或不是日期时为 DateTime.MinValue
		/// </summary>
		public static DateTime ToDateTime(this string value)
		{
			return Carpa.Common.DateUtils.StrToDate(value) ?? DateTime.MinValue;
		}
	}
}
