using System;

namespace Carpa.Common
{
	public static class DateUtils
	{
		/// <summary>
		/// 日期部分，如 2026-01-02
		/// </summary>
		/// <summary>
		/// 日期文字转为日期；不是日期时为 null
		/// </summary>
		public static DateTime? StrToDate(string text)
		{
			DateTime date;

			if (DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date)) return date;

			return null;
		}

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
	}
}
