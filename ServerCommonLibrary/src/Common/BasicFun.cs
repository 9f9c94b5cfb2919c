/*
 * Supplies tolerance-based numeric comparison, fixed-decimal formatting and rounding, and
 * string-to-value conversion that does not throw. Two values count as equal when they differ by
 * less than 1e-8. The ordered comparisons are built on IsEqual, so a difference inside that band
 * is never treated as greater or less. The Total variants use a coarser 0.01 band. The parse
 * helpers return the caller's default, or DateTime.MinValue, for empty or unparsable input.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.ServiceProcess;
using console = System.Console;

namespace ServerCommonLibrary.Common
{
    public static class BasicFun
    {                
        /// <summary>
        /// Differences strictly below this count as zero: 0.000000005 is zero, but 0.00000001
        /// itself is not because the test uses &lt;.
        /// </summary>
        public static readonly decimal DecimalZero = 0.00000001M;        
        /// <summary>
        /// A coarser band for totals: TotalIsZero(0.009) is true and TotalIsZero(0.01) is false.
        /// </summary>
        public static readonly decimal TotalDecimalZero = 0.01M;       
        public const double DoubleZero = 0.00000001;       
        public const double TotalDoubleZero = 0.01;         
        public static bool IsZero(double value)        {            return Math.Abs(value) < DoubleZero;        }        
        public static bool IsZero(decimal value)        {            return Math.Abs(value) < DecimalZero;        }        
        /// <summary>
        /// A null value counts as zero, so callers need no separate HasValue check.
        /// </summary>
        public static bool IsZero(decimal? value)        {            return !value.HasValue || Math.Abs(value.Value) < DecimalZero;        }        
        public static bool TotalIsZero(double value)        {            return Math.Abs(value) < TotalDoubleZero;        }        
        public static bool TotalIsZero(decimal value)        {            return Math.Abs(value) < TotalDecimalZero;        }        
        public static bool IsEqual(double value1, double value2)        {            return Math.Abs(value1 - value2) < DoubleZero;        }        
        public static bool IsEqual(decimal value1, decimal value2)        {            return Math.Abs(value1 - value2) < DecimalZero;        }        
        /// <summary>
        /// Must be strictly greater and outside the tolerance: GreaterThan(1.000000005, 1) is false
        /// even though the raw &gt; holds.
        /// </summary>
        public static bool GreaterThan(double value1, double value2)        {            return value1 > value2 && !IsEqual(value1, value2);        }        
        public static bool GreaterThan(decimal value1, decimal value2)        {            return value1 > value2 && !IsEqual(value1, value2);        }        
        /// <summary>
        /// True when greater, or when within tolerance of equal: GreaterThanOrEqual(0.999999995, 1)
        /// is true.
        /// </summary>
        public static bool GreaterThanOrEqual(double value1, double value2)        {            return value1 > value2 || IsEqual(value1, value2);        }        
        public static bool GreaterThanOrEqual(decimal value1, decimal value2)        {            return value1 > value2 || IsEqual(value1, value2);        }        
        public static bool LessThan(double value1, double value2)        {            return value1 < value2 && !IsEqual(value1, value2);        }        
        public static bool LessThan(decimal value1, decimal value2)        {            return value1 < value2 && !IsEqual(value1, value2);        }        
        public static bool LessThanOrEqual(double value1, double value2)        {            return value1 < value2 || IsEqual(value1, value2);        }        
        public static bool LessThanOrEqual(decimal value1, decimal value2)        {            return value1 < value2 || IsEqual(value1, value2);        }  
      
        #region 浮点数小数点显示的位数
        /// <summary>
        /// digits sets a fixed count of decimal places, so for 2 the pattern is #0.00. Then 3.14159
        /// gives 3.14 and 0.5 gives 0.50, with the current culture's decimal separator.
        /// </summary>
        public static string FloatToStringBit(double value, int digits)        {            string format = string.Format("#0.{0}", new string('0', digits));            return value.ToString(format);        }        
        public static string FloatToStringBit(decimal value, int digits)        {            string format = string.Format("#0.{0}", new string('0', digits));            return value.ToString(format);        }
        /// <summary>
        /// Gives the same fixed places through a plain 0. pattern: for digit 3, a value of 1.5
        /// gives 1.500.
        /// </summary>
        public static string FloatToStringBitPlus0(double value, int digit)        {            return value.ToString("0." + new string('0', digit));        }        
        public static string FloatToStringBitPlus0(decimal value, int digit)        {            return value.ToString("0." + new string('0', digit));        }        
        /// <summary>
        /// Rounds by formatting to text and parsing it back in the same culture. If the parse
        /// throws, the unrounded value is returned.
        /// </summary>
        public static double FloatToFloatBit(double value, int digits)        {            try {                return double.Parse(FloatToStringBit(value, digits));            } catch {                return value;            }        }        
        /// <summary>
        /// For 2.345 and 2 digits, the formatted text is 2.35, so the result is 2.35.
        /// </summary>
        public static decimal FloatToFloatBit(decimal value, int digits)        {            try {                return decimal.Parse(FloatToStringBit(value, digits));            } catch {                return value;            }        }
        #endregion
      
        /// <summary>
        /// Accepts only the exact yyyy-MM-dd layout with a four-digit year and two-digit month and
        /// day. Null, empty text or a month written as a single digit returns false.
        /// </summary>
        public static bool IsValidDate(string date)        {            if (string.IsNullOrEmpty(date)) {                return false;            }            try {                DateTime.ParseExact(date, "yyyy-MM-dd", null);                return true;            } catch {                return false;            }        }
      
        /// <summary>
        /// Returns defaultValue for null, empty, non-numeric or out-of-range text, such as 12a or a
        /// number beyond the int range.
        /// </summary>
        public static int StrToIntDef(string str, int defaultValue)        {            if (string.IsNullOrEmpty(str)) {                return defaultValue;            }            int value;            if (int.TryParse(str, out value)) {                return value;            }            return defaultValue;        }        
        /// <summary>
        /// Follows the same contract as StrToIntDef, parsed with the current culture.
        /// </summary>
        public static double StrToFloatDef(string str, double defaultValue)        {            if (string.IsNullOrEmpty(str)) {                return defaultValue;            }            double value;            if (double.TryParse(str, out value))                return value;                   return defaultValue;       }                             
        public static decimal StrToDecimalDef(string str, decimal defaultValue)        {            if (string.IsNullOrEmpty(str)) {                return defaultValue;            }            decimal value;            if (decimal.TryParse(str, out value)) {                return value;            }            return defaultValue;        }

        /// <summary>
        /// DateTime.MinValue marks empty or unparsable input, so callers test for it instead of
        /// catching an exception. Any layout that DateTime.TryParse accepts in the current culture
        /// is allowed.
        /// </summary>
        public static DateTime StrToDateTime(string str)        {            if (string.IsNullOrEmpty(str)) {                return DateTime.MinValue;            }            DateTime value;            if (DateTime.TryParse(str, out value)) {                return value;            }            return DateTime.MinValue;        }                
        public static DateTime StrToDateTimeDef(string str, DateTime defaultValue)        {            if (string.IsNullOrEmpty(str)) {                return defaultValue;            }            DateTime value;            if (DateTime.TryParse(str, out value)) {                return value;            }            return defaultValue;        }               
    }
}
