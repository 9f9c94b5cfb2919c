/*
 * Turns numbers into text. GetUpperCase builds uppercase Chinese amounts or decimal readings:
 * UpperWhole renders the integer part, and the fraction digits are read from the decimal
 * remainder. The Format overloads build a .NET custom format string instead. Both paths round
 * first with Round (midpoint away from zero), so the sign, the digits and the empty-for-zero check
 * all see the rounded value.
 */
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

	/// <summary>
	/// 数字的大写形式：Chinese 为金额（元角分），ChinessDash 为小数读法（点）
	/// </summary>
	public enum NumberUpperCaseKind
	{
		Chinese,
		ChinessDash
	}

	public static class NumberUtils
	{
		private const string upperDigits = "零壹贰叁肆伍陆柒捌玖";

		private static readonly string[] upperPlaces = { "", "拾", "佰", "仟" };

		private static readonly string[] upperSections = { "", "万", "亿", "万" };

		/// <summary>
		/// 数字的大写：先舍入到 decimalDigits 位小数；Chinese 为“壹仟零伍元伍角”（没有角分时加“整”），
		/// ChinessDash 为“壹仟零伍点伍”；负数前加“负”
		/// </summary>
		public static string GetUpperCase(double value, int decimalDigits, NumberUpperCaseKind kind)
		{
			// Casting the double to decimal throws OverflowException for NaN, infinities or values
			// outside decimal's range. A negative digit count is treated as 0.
			decimal number = Round((decimal)value, Math.Max(decimalDigits, 0));

			// The sign is decided after rounding, so -0.001 with two digits becomes 0 and gets no
			// sign.
			string sign = number < 0 ? "负" : string.Empty;

			number = Math.Abs(number);

			decimal whole = Math.Truncate(number);

			// For 1005.5 the remainder 0.5 prints as "0.5"; trimming the leading zero and then the
			// dot leaves "5". A zero remainder prints as "0" and trims to empty.
			string fraction = (number - whole).ToString(CultureInfo.InvariantCulture).TrimStart('0').TrimStart('.');

			string text = UpperWhole(whole);

			if (kind == NumberUpperCaseKind.ChinessDash)
			{
				if (fraction.Length == 0) return sign + text;

				text += "点";

				foreach (char c in fraction) text += upperDigits[c - '0'];

				return sign + text;
			}

			// Only the first two fraction digits are read below, so any further digits are
			// dropped. For example, "5" pads to "50", giving a 角 digit and no 分 part.
			fraction = fraction.PadRight(2, '0');

			if (fraction[0] == '0' && fraction[1] == '0') return sign + text + "元整";

			return sign + text + "元" + upperDigits[fraction[0] - '0'] + "角" + (fraction[1] == '0' ? string.Empty : upperDigits[fraction[1] - '0'] + "分");
		}

		/// <summary>
		/// 整数部分的大写：每四位一节（万、亿），节内连续的零读一个“零”
		/// </summary>
		private static string UpperWhole(decimal whole)
		{
			if (whole == 0) return "零";

			string digits = whole.ToString(CultureInfo.InvariantCulture);

			string text = string.Empty;

			bool zero = false;

			// Example 10005: i = 0 has position 4, giving 壹, and then 万 because its section is
			// nonzero. The next three zeros only set zero, and i = 4 adds 零 and 伍, giving 壹万零伍.
			for (int i = 0; i < digits.Length; i++)
			{
				int position = digits.Length - 1 - i;

				int digit = digits[i] - '0';

				if (digit == 0)
				{
					zero = true;
				}
				else
				{
					if (zero && text.Length > 0) text += "零";

					zero = false;

					text += upperDigits[digit] + upperPlaces[position % 4];
				}

				// 一节（四位）结束且这节不全是零时加节的单位
				if (position % 4 == 0 && position > 0 && digits.Substring(Math.Max(i - 3, 0), Math.Min(4, i + 1)).Trim('0').Length > 0)
				{
					// The window checked above is the up to four digits ending at i, which is the
					// section just closed, so a section of only zeros gets no unit.
					text += upperSections[position / 4 % 4];
				}
			}

			return text;
		}

		/// <summary>
		/// 数字的文本：至少 minDigits 位、至多 maxDigits 位小数
		/// </summary>
		public static string Format(double value, int minDigits, int maxDigits)
		{
			// min becomes decimalScale, the digits always shown, and max becomes decimalDigits,
			// the rounding length.
			return Format(value, maxDigits, minDigits, false, false);
		}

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

			// Example: decimalDigits 4, decimalScale 2 and the separator on give "#,0.00##", so
			// 1234.5 prints "1,234.50". A decimalScale above decimalDigits is capped, and
			// decimalDigits 0 drops the fraction part.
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
			// Example: 2.5 becomes 3 and -2.5 becomes -3, unlike Math.Round's default to-even
			// rounding.
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}
	}
}
