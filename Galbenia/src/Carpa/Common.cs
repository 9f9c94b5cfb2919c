using System;
using System.Globalization;

namespace Carpa.Common
{
    public static class DateUtils
    {
        const string DateFormat = "yyyy-MM-dd";

        /// <summary>The date as "yyyy-MM-dd".</summary>
        public static string DateToStr(DateTime date)
        {
            return date.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>The date as "yyyy-MM-dd"; an empty text for no date.</summary>
        public static string DateToStr(DateTime? date)
        {
            return date.HasValue ? DateToStr(date.Value) : string.Empty;
        }

        /// <summary>The date of a text ("2026-12-13", "2026/12/13", ...); null when it is empty or no date.</summary>
        public static DateTime? StrToDate(string text)
        {
            DateTime date;
            if (string.IsNullOrEmpty(text) || !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return null;
            }
            return date.Date;
        }
    }
}

namespace Carpa.ExportHelper
{
    /// <summary>The kinds of operation the operation log records.</summary>
    public enum ExportItem
    {
        扎单
    }
}
