/*
 * Builds the dates that search conditions commonly use, all as yyyy-MM-dd text taken from today's
 * date: this and last week, month and quarter, and this year. Weeks run Monday to Sunday. Each
 * period end is derived from a first day, so month lengths and leap years come from DateTime
 * arithmetic.
 */
using System;

namespace Grasp.IndustryTrade.Controls.CMControls
{
	/// <summary>
	/// 日期区间编辑框是区间的开始还是结束
	/// </summary>
	public enum DateIntervalType
	{
		None,
		Begin,
		End
	}

	/// <summary>
	/// 查询条件中常用的日期（以今天算，格式 yyyy-MM-dd）；一周从星期一开始
	/// </summary>
	public static class DateCommon
	{
		private static string Format(DateTime date)
		{
			return date.ToString("yyyy-MM-dd");
		}

		private static DateTime ThisMonday
		{
			// (DayOfWeek + 6) % 7 maps Sunday (0) to 6 and Monday (1) to 0, giving the days back
			// to Monday; e.g. a Wednesday goes back 2 days and a Sunday 6.
			get { return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)); }
		}

		private static DateTime ThisMonthFirstDay
		{
			get { return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1); }
		}

		private static DateTime ThisQuarterFirstDay
		{
			// (Month - 1) / 3 * 3 + 1 gives 1, 4, 7 or 10; e.g. August: 7 / 3 = 2, times 3 is 6,
			// plus 1 is 7, so July 1.
			get { return new DateTime(DateTime.Today.Year, (DateTime.Today.Month - 1) / 3 * 3 + 1, 1); }
		}

		public static string Monday
		{
			get { return Format(ThisMonday); }
		}

		public static string Sunday
		{
			get { return Format(ThisMonday.AddDays(6)); }
		}

		public static string LastMonday
		{
			get { return Format(ThisMonday.AddDays(-7)); }
		}

		public static string LastSunday
		{
			get { return Format(ThisMonday.AddDays(-1)); }
		}

		public static string MonthFirstDay
		{
			get { return Format(ThisMonthFirstDay); }
		}

		public static string MonthEndDay
		{
			// The first day of next month minus one day is the true last day, whether the month
			// has 28, 29, 30 or 31 days.
			get { return Format(ThisMonthFirstDay.AddMonths(1).AddDays(-1)); }
		}

		public static string LastMonthFirstDay
		{
			get { return Format(ThisMonthFirstDay.AddMonths(-1)); }
		}

		public static string LastMonthEndDay
		{
			// The day before this month's first day is last month's end; e.g. in March of a leap
			// year this gives February 29.
			get { return Format(ThisMonthFirstDay.AddDays(-1)); }
		}

		public static string QuarterBeginDay
		{
			get { return Format(ThisQuarterFirstDay); }
		}

		public static string QuarterEndDay
		{
			get { return Format(ThisQuarterFirstDay.AddMonths(3).AddDays(-1)); }
		}

		public static string LastQuarterBeginDay
		{
			get { return Format(ThisQuarterFirstDay.AddMonths(-3)); }
		}

		public static string LastQuarterEndDay
		{
			// The day before this quarter's first day ends last quarter; e.g. in May that is March
			// 31.
			get { return Format(ThisQuarterFirstDay.AddDays(-1)); }
		}

		public static string YearBeginDay
		{
			get { return Format(new DateTime(DateTime.Today.Year, 1, 1)); }
		}

		public static string YearEndDay
		{
			get { return Format(new DateTime(DateTime.Today.Year, 12, 31)); }
		}
	}
}
