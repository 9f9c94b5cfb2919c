using System;
using System.Globalization;

namespace Carpa.Common
{
	public enum NumberRoundMode
	{
		/// <summary>
		/// 四舍五入（0.5 进位）
		/// </summary>
		Default
	}

	public static class NumberUtils
	{
		public static string Format(object value, int decimalDigits, int decimalScale, bool thousandSeparator, bool emptyForZero)
		{
			return Format(value, decimalDigits, decimalScale, thousandSeparator, emptyForZero, NumberRoundMode.Default);
		}

		/// <summary>
		/// 数字的文本：舍入到 decimalDigits 位小数，至少显示 decimalScale 位；emptyForZero 时 0 为空
		/// </summary>
		public static string Format(object value, int decimalDigits, int decimalScale, bool thousandSeparator, bool emptyForZero, NumberRoundMode roundMode)
		{
			decimal number = value == null || value is DBNull || value as string == string.Empty ? 0 : Convert.ToDecimal(value, CultureInfo.InvariantCulture);

			number = Round(number, decimalDigits);

			if (number == 0 && emptyForZero) return string.Empty;

			string format = (thousandSeparator ? "#,0" : "0") + (decimalDigits > 0 ? "." + new string('0', Math.Min(decimalScale, decimalDigits)) + new string('#', Math.Max(decimalDigits - decimalScale, 0)) : string.Empty);

			return number.ToString(format, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// text 非空且全是 0~9
		/// </summary>
		public static bool IsDecimal(string text)
		{
			if (string.IsNullOrEmpty(text)) return false;

			foreach (char c in text)
			{
				if (c < '0' || c > '9') return false;
			}

			return true;
		}

		/// <summary>
		/// 四舍五入到 decimals 位小数（0.5 进位）
		/// </summary>
		public static decimal Round(decimal value, int decimals)
		{
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}
	}
}
