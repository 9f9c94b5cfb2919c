/*
 * Formats a date by a letter pattern. DoFormat reads the pattern one character at a time, groups a
 * run of the same letter into a count, and appends the date part that the letter and count select.
 * Quoted text and characters that are not pattern letters are copied as they are. The constructor
 * only stores the pattern (null becomes empty) and the date.
 */
using System;
using System.Text;

namespace Grasp.IndustryTrade.Controls.CMControls
{
	/// <summary>
	/// 按字母格式串格式化日期（与服务器的 ServerCommonLibrary.Common.DateTimeFormat 相同的格式语言）：
	/// 字母重复的次数是长度，如“yyyy-mm-dd hh:nn”；y 年（1、2 个为两位），m 月（紧跟 h 之后为分），
	/// d 日（3、4 个为星期，5 个 yy-MM-dd，6 个 yyyy-MM-dd），h 时，n 分，s 秒，z 毫秒，c 为 yyyy-MM-dd HH:mm:ss，
	/// 引号中的文字照抄，其他字符照抄；结果最多 256 个字符
	/// </summary>
	public class DateTimeFormat
	{
		private readonly string format;

		private readonly DateTime date;

		public DateTimeFormat(string format, DateTime date)
		{
			this.format = format ?? string.Empty;
			this.date = date;
		}

		public string DoFormat()
		{
			StringBuilder text = new StringBuilder();

			// An empty pattern acts as "C", the full yyyy-MM-dd HH:mm:ss stamp.
			string rest = format.Length == 0 ? "C" : format;

			char lastToken = ' ';

			while (rest.Length > 0)
			{
				char starter = rest[0];

				char token = char.ToUpper(starter);

				rest = rest.Substring(1);

				if (char.IsLetter(token))
				{
					// An M read right after an H is minutes; lastToken only changes on letters, so
					// in "hh:mm" the colon does not break this.
					if (token == 'M' && lastToken == 'H') token = 'N';

					lastToken = token;
				}

				if (token == '"' || token == '\'')
				{
					// The closing quote must be the same character that opened the text; with no
					// closing quote, the rest of the pattern is copied and formatting ends.
					int end = rest.IndexOf(starter);

					text.Append(end < 0 ? rest : rest.Substring(0, end));

					rest = end < 0 ? string.Empty : rest.Substring(end + 1);

					continue;
				}

				int count = 1;

				if ("YMDHNSZCEG".IndexOf(token) >= 0)
				{
					while (count - 1 < rest.Length && char.ToUpper(rest[count - 1]) == char.ToUpper(starter)) count++;

					rest = rest.Substring(count - 1);
				}

				switch (token)
				{
					// One or two Ys give two digits (2024 → "24"); three or more give four.
					case 'Y': text.Append(count <= 2 ? (date.Year % 100).ToString("00") : date.Year.ToString("0000")); break;
					case 'E': text.Append(count == 1 ? (date.Year % 100).ToString() : count == 2 ? (date.Year % 100).ToString("00") : date.Year.ToString()); break;
					case 'G': break;
					case 'M': text.Append(count <= 2 ? Pad(date.Month, count) : date.ToString(count == 3 ? "MMM" : "MMMM")); break;
					// With D, 1–2 letters pad the day, 3–4 give the weekday name, 5 gives
					// yy-MM-dd, 6 gives yyyy-MM-dd, and 7 or more give the long date string.
					case 'D': text.Append(count <= 2 ? Pad(date.Day, count) : count <= 4 ? date.ToString("dddd") : count == 5 ? date.ToString("yy-MM-dd") : count == 6 ? date.ToString("yyyy-MM-dd") : date.ToLongDateString()); break;
					case 'H': text.Append(Pad(date.Hour, Math.Min(count, 2))); break;
					case 'N': text.Append(Pad(date.Minute, Math.Min(count, 2))); break;
					case 'S': text.Append(Pad(date.Second, Math.Min(count, 2))); break;
					// Milliseconds pad to at most 3 digits; e.g. "zz" with 7 ms gives "07". G
					// appends nothing.
					case 'Z': text.Append(Pad(date.Millisecond, Math.Min(count, 3))); break;
					case 'C': text.Append(date.ToString("yyyy-MM-dd HH:mm:ss")); break;
					default: text.Append(starter); break;
				}
			}

			// Longer results keep only their first 256 characters.
			return text.Length > 256 ? text.ToString(0, 256) : text.ToString();
		}

		private static string Pad(int value, int digits)
		{
			return value.ToString().PadLeft(digits, '0');
		}
	}
}
