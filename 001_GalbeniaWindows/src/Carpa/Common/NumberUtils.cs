using System;

namespace Carpa.Common
{
	public static class NumberUtils
	{
		/// <summary>
		/// 四舍五入到 decimals 位小数（0.5 进位）
		/// </summary>
		public static decimal Round(decimal value, int decimals)
		{
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}
	}
}
