/*
 * Formats dates as fixed patterns and parses date text with the invariant culture, so parsing does
 * not follow the user's regional settings.
 */
using System;

namespace Carpa.Common
{
	public static class DateUtils
	{
		/// <summary>
		/// 日期文字转为日期；不是日期时为 null
		/// </summary>
		public static DateTime? StrToDate(string text)
		{
			DateTime date;

			// TryParse returns false for null text, so null gives null.
			if (DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date)) return date;

			return null;
		}

		/// <summary>
		/// date1 比 date2 晚的天数（只算日期；早时为负）
		/// </summary>
		public static int GetDaysBetween(DateTime date1, DateTime date2)
		{
			// Time of day is dropped before subtracting, so late evening of one day minus early
			// morning of the day before gives 1, not 0.
			return (date1.Date - date2.Date).Days;
		}

		/// <summary>
		/// 日期部分，如 2026-01-02
		/// </summary>
		public static string DateToStr(DateTime date)
		{
			return date.ToString("yyyy-MM-dd");
		}

		/// <summary>
		/// 时间部分，如 13:05:09
		/// </summary>
		public static string TimeToStr(DateTime time)
		{
			return time.ToString("HH:mm:ss");
		}

		/// <summary>
		/// 日期与时间，如 2026-01-02 13:05:09
		/// </summary>
		public static string DateTimeToStr(DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>
		/// 值（如日期编辑框的值）作为日期的文本；空值为空串
		/// </summary>
		public static string DateToStr(object value)
		{
			// A DateTime value passes through Convert unchanged; other strings are parsed with the
			// invariant culture.
			if (value == null || value is DBNull || value as string == string.Empty) return string.Empty;

			return DateToStr(Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// 没有日期时为空
		/// </summary>
		public static string DateTimeToStr(DateTime? dateTime)
		{
			return dateTime.HasValue ? DateTimeToStr(dateTime.Value) : string.Empty;
		}
	}
}
