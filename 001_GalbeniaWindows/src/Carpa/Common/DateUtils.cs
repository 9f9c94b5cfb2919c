using System;

namespace Carpa.Common
{
	public static class DateUtils
	{
		/// <summary>
		/// 时间部分，如 13:05:09
		/// </summary>
		public static string TimeToStr(DateTime time)
		{
			return time.ToString("HH:mm:ss");
		}
	}
}
