using System;

namespace Carpa.Common
{
	public static class StringUtils
	{
		/// <summary>
		/// 按逗号拆分，如参数名列表“a,b”
		/// </summary>
		public static string[] Split(string text)
		{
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
				length += c > 0x7F ? 2 : 1;
			}

			return length;
		}
	}
}
