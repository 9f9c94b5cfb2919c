/*
 * Numeric helpers for the client: tolerance-based comparisons for double and decimal, rounding to
 * a fixed number of decimals, and string-to-value conversions that fall back to a default instead
 * of throwing. All comparison methods share one tolerance, 0.00000001. Two values that close count
 * as equal, and neither counts as greater or less. Rounding runs through FloatToStringBit, which
 * formats with a fixed digit count and then trims trailing zeros through removeZero.
 * FloatToFloatBit parses that text back, and TotalIsZero uses it to test amounts at two decimals.
 */
using System;

namespace ClientCommonLibrary.Common
{
    public static class BasicFun
    {
        /// <summary>
        /// The first pair of tolerances serves general comparisons; the Total pair serves amounts
        /// rounded to two decimals.
        /// </summary>
        public const double DoubleZero = 0.00000001;
        public const decimal DecimalZero = 0.00000001M;
        public const double TotalDoubleZero = 0.01;
        public const decimal TotalDecimalZero = 0.01M;
        public const string BaseInfoSpecial = "(,%,),&,`,;,',\"";
        public static bool IsZero(this double value)
        {
            return (Math.Abs(value) < DoubleZero);
        }

        public static bool IsZero(decimal value)
        {
            return (Math.Abs(value) < DecimalZero);
        }

        public static bool IsZero(decimal? value)
        {
            return (value.HasValue == false || Math.Abs(value.Value) < DecimalZero);
        }

        /// <summary>
        /// Example: 0.004 formats as "0.00", trims to "0" and parses back as 0, so it counts as
        /// zero. 0.02 stays 0.02, so it does not.
        /// </summary>
        public static bool TotalIsZero(double value)
        {
            return (Math.Abs(FloatToFloatBit(value, 2)) < TotalDoubleZero);
        }

        public static bool TotalIsZero(decimal value)
        {
            return (Math.Abs(FloatToFloatBit(value, 2)) < TotalDecimalZero);
        }

        public static bool IsEqual(double value1, double value2)
        {
            return (Math.Abs(value1 - value2) < DoubleZero);
        }

        public static bool IsEqual(decimal value1, decimal value2)
        {
            return (Math.Abs(value1 - value2) < DecimalZero);
        }

        /// <summary>
        /// Example: 1.000000005 is numerically above 1 but within the tolerance. So
        /// GreaterThan(1.000000005, 1) is false and GreaterThanOrEqual is true.
        /// </summary>
        public static bool GreaterThan(double value1, double value2)
        {
            return (value1 > value2 && !IsEqual(value1, value2));
        }

        public static bool GreaterThan(decimal value1, decimal value2)
        {
            return (value1 > value2 && !IsEqual(value1, value2));
        }

        public static bool GreaterThanOrEqual(double value1, double value2)
        {
            return (value1 > value2 || IsEqual(value1, value2));
        }

        public static bool GreaterThanOrEqual(decimal value1, decimal value2)
        {
            return (value1 > value2 || IsEqual(value1, value2));
        }

        public static bool LessThan(double value1, double value2)
        {
            return (value1 < value2 && !IsEqual(value1, value2));
        }

        public static bool LessThan(decimal value1, decimal value2)
        {
            return (value1 < value2 && !IsEqual(value1, value2));
        }

        public static bool LessThanOrEqual(double value1, double value2)
        {
            return (value1 < value2 || IsEqual(value1, value2));
        }

        public static bool LessThanOrEqual(decimal value1, decimal value2)
        {
            return (value1 < value2 || IsEqual(value1, value2));
        }

		#region FloatToFloatBit
		/// <summary>
		/// Strips trailing zeros and then a bare decimal point, but never goes past the point.
		/// "12.500" becomes "12.5" and "3.000" becomes "3". "10.00" becomes "10", because the loop
		/// stops once the point is gone. Text without "." is returned unchanged.
		/// </summary>
		private static string removeZero(string value)
		{
			int xpos = value.IndexOf(".");
			if (xpos < 0)
				return value;
			while ((value.Length - 1 >= xpos) && ((value[value.Length - 1] == '0') || (value[value.Length - 1] == '.')))
				value = value.Remove(value.Length - 1);
			return value;
		}

        /// <summary>
        /// The format "#0.00…" rounds to digits places and keeps at least one integer digit, so
        /// 0.256 with 2 digits becomes "0.26" before trimming.
        /// </summary>
        public static string FloatToStringBit(double value, int digits)
        {
			string s = string.Format("#0.{0}", new string('0', digits));
			return removeZero(value.ToString(s));
        }

        public static string FloatToStringBit(decimal value, int digits)
        {
			string s = string.Format("#0.{0}", new string('0', digits));
			return removeZero(value.ToString(s));
        }

        /// <summary>
        /// Unlike FloatToStringBit, trailing zeros are kept: 1.5 with 2 digits gives "1.50".
        /// </summary>
        public static string FloatToStringBitPlus0(double value, int digit)
        {
            return value.ToString("0." + new string('0', digit));
        }

        public static string FloatToStringBitPlus0(decimal value, int digit)
        {
            return value.ToString("0." + new string('0', digit));
        }

        /// <summary>
        /// Rounds by formatting and then parsing the text back. If parsing fails, the unrounded
        /// value is returned.
        /// </summary>
        public static double FloatToFloatBit(this double value, int digits)
        {
            try
            {
                return double.Parse(FloatToStringBit(value, digits));
            }
            catch
            {
                return value;
            }
        }

        public static decimal FloatToFloatBit(decimal value, int digits)
        {
            try
            {
                return decimal.Parse(FloatToStringBit(value, digits));
            }
            catch
            {
                return value;
            }
        }
        #endregion

        /// <summary>
        /// Only the exact yyyy-MM-dd layout passes. A one-digit month or day, or an added time
        /// part, makes ParseExact throw, and the method then returns false.
        /// </summary>
        public static bool IsValidDate(string date)
        {
            if (string.IsNullOrEmpty(date))
                return false;

            try
            {
                DateTime.ParseExact(date, "yyyy-MM-dd", null);
                return true;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Each StrTo… helper returns its default for null, empty or unparsable text instead of
		/// throwing. StrToDateTime uses DateTime.MinValue as that default.
		/// </summary>
		public static int StrToIntDef(string str, int defaultValue)
		{
			if (string.IsNullOrEmpty(str))
				return defaultValue;

			int i;
			if (int.TryParse(str, out i))
				return i;
			else
				return defaultValue;
		}

		public static double StrToFloatDef(string str, double defaultValue = 0.0)
		{
			if (string.IsNullOrEmpty(str))
				return defaultValue;

			double i;
			if (double.TryParse(str, out i))
				return i;
			else
				return defaultValue;
		}

		public static decimal StrToDecimalDef(string str, decimal defaultValue)
		{
			if (string.IsNullOrEmpty(str))
				return defaultValue;

			decimal i;
			if (decimal.TryParse(str, out i))
				return i;
			else
				return defaultValue;
		}

		public static DateTime StrToDateTime(string str)
		{
			if (string.IsNullOrEmpty(str))
				return DateTime.MinValue;

			DateTime i;
			if (DateTime.TryParse(str, out i))
				return i;
			else
				return DateTime.MinValue;
		}

		public static DateTime StrToDateTimeDef(string str, DateTime defaultValue)
		{
			if (string.IsNullOrEmpty(str))
				return defaultValue;

			DateTime i;
			if (DateTime.TryParse(str, out i))
				return i;
			else
				return defaultValue;
		}
    }
}
