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
	}
}
