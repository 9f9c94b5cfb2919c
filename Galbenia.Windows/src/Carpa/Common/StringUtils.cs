/*
 * String helpers: comma splitting, a length that counts non-ASCII chars double, and a
 * pinyin-initial code. For the code, each non-ASCII character is encoded as GB2312, and its
 * two-byte area code is looked up in the pinyinAreaCodes ranges.
 */
using System;
using System.Text;

namespace Carpa.Common
{
	public static class StringUtils
	{
		/// <summary>
		/// 按逗号拆分，如参数名列表“a,b”
		/// </summary>
		public static string[] Split(string text)
		{
			// Pieces are not trimmed and empty pieces are kept, so "a,,b" gives three entries.
			return text.Split(',');
		}

		/// <summary>
		/// 按字节计的长度：ASCII 字符 1 个字节，其他（如汉字）2 个
		/// </summary>
		public static int GetByteLength(this string text)
		{
			if (text == null) return 0;

			int length = 0;

			foreach (char c in text)
			{
				// Counts per UTF-16 char, so a character outside the Basic Multilingual Plane
				// counts 4.
				length += c > 0x7F ? 2 : 1;
			}

			return length;
		}
		// GB2312 一级汉字按拼音排序：各声母的第一个字的区位码（区 * 100 + 位），最后一个是一级汉字之后
		private static readonly int[] pinyinAreaCodes = { 1601, 1637, 1833, 2078, 2274, 2302, 2433, 2594, 2787, 3106, 3212, 3472, 3635, 3722, 3730, 3858, 4027, 4086, 4390, 4558, 4684, 4925, 5249, 5590 };

		private const string pinyinInitials = "ABCDEFGHJKLMNOPQRSTWXYZ";

		/// <summary>
		/// 拼音码（助记码）：汉字取拼音首字母，字母和数字照抄，其他字符去掉；upperCase 为 false 时是小写；
		/// maxLength 大于 0 时最多取这么多个字符。二级汉字（按部首排列）没有首字母，去掉
		/// </summary>
		public static string GetPinyinCode(this string text, bool upperCase = true, int maxLength = 0)
		{
			if (string.IsNullOrEmpty(text)) return string.Empty;

			Encoding gb2312 = Encoding.GetEncoding("gb2312");

			StringBuilder code = new StringBuilder();

			foreach (char c in text)
			{
				// Checked before each character, and each step appends at most one, so the result
				// never exceeds maxLength.
				if (maxLength > 0 && code.Length >= maxLength) break;

				if (c < 0x80)
				{
					if (char.IsLetterOrDigit(c)) code.Append(c);

					continue;
				}

				byte[] bytes = gb2312.GetBytes(c.ToString());

				if (bytes.Length != 2) continue;

				// For bytes 0xB0, 0xA1 this gives 16 * 100 + 1 = 1601, the first boundary, so the
				// letter is A.
				int area = (bytes[0] - 0xA0) * 100 + bytes[1] - 0xA0;

				// Letter i covers area codes from boundary i up to but not including boundary i +
				// 1. Areas below the first boundary, or at or above the last, get no letter.
				for (int i = 0; i < pinyinInitials.Length; i++)
				{
					if (area >= pinyinAreaCodes[i] && area < pinyinAreaCodes[i + 1])
					{
						code.Append(pinyinInitials[i]);

						break;
					}
				}
			}

			return upperCase ? code.ToString().ToUpperInvariant() : code.ToString().ToLowerInvariant();
		}
	}
}
