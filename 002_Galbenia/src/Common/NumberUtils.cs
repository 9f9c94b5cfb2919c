using System;

namespace Galbenia.Common
{
    public static class NumberUtils
    {
        /// <summary>Rounds to the digits after the point, halves away from zero (2.345 → 2.35).</summary>
        public static decimal Round(decimal value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }
    }
}
