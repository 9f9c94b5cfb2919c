/*
 * Values of any type are turned into numbers through StringToDouble and StringToInt, which give 0,
 * or a given default, for null, empty text or anything Convert cannot read. Doubles are then
 * rounded by Round to the digit count of their kind, so the To* and StringTo* wrappers differ only
 * in which constant they pass.
 */
using System;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 数字精确度与转换: numbers read from requests and tables, rounded to the precision of their
    /// kind (quantity, total, price). Null, empty or unreadable input gives 0.
    /// </summary>
    public static class Func
    {
        #region{数字精确度}
        public const int QtyDigits = 4;         //数量
        public const int TotalDigits = 2;       //金额
        public const int PriceDigits = 4;       //单价
        public const int TaxPriceDigits = 6;    //含税单价与单位单价
        #endregion

        #region{数字转换}
        public static double ToQty(object sValue)
        {
            return StringToDouble(sValue, QtyDigits);
        }

        public static double ToTotal(object sValue)
        {
            return StringToDouble(sValue, TotalDigits);
        }

        public static double ToPrice(object sValue)
        {
            return StringToDouble(sValue, PriceDigits);
        }

        public static double ToTaxPrice(object sValue)
        {
            return StringToDouble(sValue, TaxPriceDigits);
        }

        /// <summary>
        /// Gives the same result as ToQty; ToPrice has no StringTo* counterpart.
        /// </summary>
        public static double StringToQty(object vaule)
        {
            return StringToDouble(vaule, QtyDigits);
        }

        public static double StringToTotal(object vaule)
        {
            return StringToDouble(vaule, TotalDigits);
        }

        public static double StringToTaxPrice(object vaule)
        {
            return StringToDouble(vaule, TaxPriceDigits);
        }

        /// <summary>
        /// 将字符串转换成指定精确度的实数
        /// </summary>
        public static double StringToDouble(object vaule, int digits)
        {
            try
            {
                // DBNull also gives 0 here, since its ToString is empty; whitespace such as " "
                // passes this check, makes Convert throw, and then ends as 0 in the catch.
                if (vaule == null || string.IsNullOrEmpty(vaule.ToString()))
                    return 0;
                // For example "3.14159" with QtyDigits (4) gives 3.1416; parsing uses the current
                // culture's decimal separator.
                return Round(Convert.ToDouble(vaule), digits);
            }
            catch
            {
                return 0;
            }
        }

        public static int StringToInt(object vaule, int defaultValue)
        {
            try
            {
                if (vaule == null || string.IsNullOrEmpty(vaule.ToString()))
                    return defaultValue;
                // A string such as "2.5" throws and returns the default, while a double 2.5 is
                // rounded to the even 2 by Convert.ToInt32.
                return Convert.ToInt32(vaule);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static int StringToInt(object vaule)
        {
            try
            {
                if (vaule == null || string.IsNullOrEmpty(vaule.ToString()))
                    return 0;
                return Convert.ToInt32(vaule);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 将指定的实数四舍五入并保留指定的精确度: halves round away from zero (2.345 to 2 digits
        /// gives 2.35); a value beyond decimal range gives 0.
        /// </summary>
        public static double Round(double value, int digits)
        {
            try
            {
                // Convert.ToDecimal throws for NaN and infinity as well, so these also return 0.
                return Convert.ToDouble(Galbenia.Common.NumberUtils.Round(Convert.ToDecimal(value), digits));
            }
            catch
            {
                return 0;
            }
        }
        #endregion
    }
}
