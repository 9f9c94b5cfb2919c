using System;
using System.Globalization;

namespace Galbenia.Common
{
    public static class NumberUtils
    {
        /// <summary>Rounds to the digits after the point, halves away from zero (2.345 → 2.35).</summary>
        public static decimal Round(decimal value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The value rounded to decimals places as text: fixedDecimals shows exactly that many
        /// (900 → "900.00"), else trailing zeros are left out; groupDigits puts a comma between
        /// thousands. totalDigits is the precision of the number type (18 for amounts); the value is
        /// not cut to it.
        /// </summary>
        public static string Format(decimal value, int totalDigits, int decimals, bool fixedDecimals, bool groupDigits)
        {
            decimal rounded = Round(value, decimals);
            string format = (groupDigits ? "#,0" : "0") + (decimals > 0 ? "." + new string(fixedDecimals ? '0' : '#', decimals) : string.Empty);
            return rounded.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
