using System;
using System.Collections.Generic;
using Carpa.Common;
using System.Windows;
using System.Windows.Controls;
namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// Several converters are declared with this object, so they can also be called as extension
    /// methods, e.g. cell.StringToQty().
    /// </summary>
    public static class Func
    {
        #region{数字精确度}
        /// <summary>
        /// Digit counts passed as the digits argument of Round; for example ToTotal with
        /// TotalDigits turns 3.456 into 3.461 and then cuts it to 3.46.
        /// </summary>
        public const int QtyDigits = 4;         //数量
        public const int TotalDigits = 2;       //金额
        public const int PriceDigits = 4;       //单价
        public const int RateDigits = 6;        //汇率与税率
        public const int TaxPriceDigits = 6;    //含税单价与单位单价
        public const int EightDigits = 8;       //浮点数相等比较
        public const int NumFreeDomDigits = 8;  //自由格式小数
        /// <summary>
        /// GetDivisionValue uses this as the threshold below which a divisor counts as zero.
        /// </summary>
        public const double EightDoubleZero = 0.000000001;//浮点数相等比较
        public const double DoubleZero = 0.00001;//浮点数相等比较
        #endregion

        #region{数字转换}
        /// <summary>
        /// 字符串<<转换>>成数量格式
        /// </summary>
        /// <param name="vaule"></param>
        /// <returns></returns>
        public static double StringToQty(this object vaule)
        {
            return StringToDouble(vaule,QtyDigits);
        }

        /// <summary>
        /// 字符串<<转换>>成金额格式
        /// </summary>
        /// <param name="vaule"></param>
        /// <returns></returns>
        public static double StringToTotal(this object vaule)
        {
            return StringToDouble(vaule, TotalDigits);
        }

        /// <summary>
        /// 字符串<<转换>>成单价格式
        /// </summary>
        /// <param name="vaule"></param>
        /// <returns></returns>
        public static double StringToPrice(object vaule)
        {
            return StringToDouble(vaule, PriceDigits);
        }

        /// <summary>
        /// 字符串<<转换>>成含税单价\单位单价格式
        /// </summary>
        /// <param name="vaule"></param>
        /// <returns></returns>
        public static double StringToTaxPrice(object vaule)
        {
            return StringToDouble(vaule, TaxPriceDigits);
        }

        /// <summary>
        /// 字符串<<转换>>成汇率与税率格式
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double StringToRate(object value)
        {
            return StringToDouble(value, RateDigits);
        }

        /// <summary>
        /// 将字符串转换成指定精确度的实数
        /// </summary>
        /// <param name="vaule"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double StringToDouble(object vaule,int digits)
        {
            try
            {
                // Null and empty text give 0 instead of throwing, so callers cannot tell blank
                // input from a real zero.
                if (vaule == null)
                    return 0;
                if (string.IsNullOrEmpty(vaule.ToString()))
                    return 0;
                return Round(Convert.ToDouble(vaule),digits);//如数字精度为2的三位小数将成两位小数
            }
            catch
            {
                return 0;
            }
        }
        public static int StringToInt(object vaule)
        {
            try
            {
                if (vaule == null)
                    return 0;
                if (string.IsNullOrEmpty(vaule.ToString()))
                    return 0;
                // Any exception from this conversion is caught below and also yields 0.
                return AppUtils.ToInt32(vaule);
            }
            catch
            {
                return 0;
            }
            
        } 
        #endregion

        #region{文本转换成数值}
        /// <summary>
        /// 字符串<<转换>>成金额格式
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToTotal(object sValue)
        {
            double returnValue = 0;
            // Same steps as StringToDouble with TotalDigits; returnValue only carries the rounded
            // result out of the try block.
            try
            {//零或空的赋为0
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                returnValue = Round(Convert.ToDouble(sValue), TotalDigits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 字符串<<转换>>成数量格式
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToQty(object sValue)
        {
            double returnValue = 0;
            try
            {//零或空的赋为0
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                returnValue = Round(Convert.ToDouble(sValue), QtyDigits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 字符串<<转换>>成单价格式
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToPrice(object sValue)
        {
            double returnValue = 0;
            try
            {//零或空的赋为0
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                returnValue = Round(Convert.ToDouble(sValue), PriceDigits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 字符串<<转换>>成含税单价格式
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToTaxPrice(this object sValue)
        {
            double returnValue = 0;
            try
            {//零或空的赋为0
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                returnValue = Round(Convert.ToDouble(sValue), TaxPriceDigits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 字符串<<转换>>成单据上的单价格式
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToBillPrice(object sValue, int digits)
        {
            // Unlike the other converters, the precision comes from the caller, so a bill can use
            // its own digit count.
            double returnValue = 0;
            try
            {//零或空的赋为0
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                returnValue = Round(Convert.ToDouble(sValue), digits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 字符串<<转换>>成自由格式
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToNumFreeDom(this object sValue)
        {
            double returnValue = 0;
            try
            {//零或空的赋为0
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                // Eight decimals, the widest precision among the constants.
                returnValue = Round(Convert.ToDouble(sValue), NumFreeDomDigits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 格式化成指定精确度的实数
        /// </summary>
        /// <param name="sValue"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double FormatFloat(object sValue, int digits)
        {
            double returnValue=0;
            try
            {
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                returnValue= Round(Convert.ToDouble(sValue),digits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 字符串<<转换>>成计量单位换算率
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToUnitRate(object sValue)
        {
            double returnValue = 0;
            try
            {//零或空的赋为0
                if (sValue == null)
                    return 0;
                if (string.IsNullOrEmpty(sValue.ToString()))
                    return 0;
                // Unit conversion rates keep the same eight decimals as free-format numbers.
                returnValue = Round(Convert.ToDouble(sValue), NumFreeDomDigits);
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }

        /// <summary>
        /// 将指定的实数四舍五入并保留指定的精确度
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double Round(double value, int digits)
        {
            try
            {
                // A value whose decimal text has no point is already whole, so it is returned
                // without the half-unit step.
                if (Convert.ToDecimal(value).ToString().IndexOf(".") < 0)//为整数
                    return Convert.ToDouble(Convert.ToDecimal(value));
                //2.五入
                if (value >= 0)
                    value += 5 * Math.Pow(10, -(digits + 1));
                else
                    value += -5 * Math.Pow(10, -(digits + 1));

                //3.保留指定小数位
                string strValue = Convert.ToDecimal(value).ToString();//防止科学计数法c#4.0前转换成字符串时转换为科学计数法,要先转换成Decimal类型
                // Rounding is half away from zero: half a unit of the last kept digit is added, or
                // subtracted for negatives, and the surplus digits are then cut off, e.g. digits 2
                // turns 1.235 into 1.24 and -1.235 into -1.24; Convert.ToDecimal keeps at most 15
                // significant digits, which also hides tiny binary errors left by the addition.
                string[] sArray = strValue.Split('.');
                int iindex = strValue.IndexOf('.');
                // If the sum's decimal text has no fractional part, the sum is returned as it is.
                if (sArray.Length == 1)//只有整数部分
                    return value;
                string sInteger = sArray[0];
                string sDecimal = sArray[1];
                // Only a fraction longer than digits is cut; a shorter one is kept, so 1.5 with
                // digits 4 stays 1.5.
                if (sDecimal.Length > digits)
                    sDecimal = strValue.Substring(iindex + 1, digits);
                string strJoin = sInteger + '.' + sDecimal;
                value = double.Parse(strJoin);

                return value;
            }
            catch
            {
                // Any failure, such as NaN or a value outside decimal's range in
                // Convert.ToDecimal, returns 0.
                return 0;
            }
        }

        //数字转换成大写
        public static string GetUpper(decimal numberValue, NumberUpperCaseKind UpperCaseKind = NumberUpperCaseKind.Chinese)
        {
            string sign = string.Empty;
            // The sign is kept apart and only the magnitude is converted, so -12 gives 负壹拾贰元整.
            if (numberValue < 0) //判断是否为负数
                sign = "负";

            //分解整数部分
            string valueString = GetNumberBits(Math.Abs(numberValue), 0); //0:整数,1：小数部分
            // An integer part of more than 12 digits returns this message text instead of
            // numerals, so callers must expect it; this limit also keeps upperPlace indexes at 12
            // or below.
            if (valueString.Length > 12 || valueString == "E")  //大于万亿的数字、科学计数显示错误
                return "数值太大,不能转换";
            //小数
            string decString = GetNumberBits(Math.Abs(numberValue), 1);

            string upperString;
            string[] upperLow = new string[10] { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };   //大写字母
            // Indexed by a digit's position counted from the right starting at 1: 1 is units, 2 is
            // 拾, 5 is 万, 9 is 亿.
            string[] upperPlace = new string[14] { "", "", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "万" };   //单位
            string[] deciminalUnit = { "元", "角", "分" }; //小数单位
            int valueLen = valueString.Length;
            int i = 0;
            string subString;
            string lowString = string.Empty;

            // Builds from right to left, each digit followed by its unit, zeros included, e.g.
            // 1005 becomes 壹仟零佰零拾伍.
            for (i = 1; i <= valueLen; i++) //数字大写转换
            {
                subString = valueString.Substring(valueLen - i, 1);
                lowString = upperLow[int.Parse(subString)] + upperPlace[i] + lowString;
            }
            //去除单位是零是保留的零
            lowString = lowString.Replace("拾零", "拾");
            // These 万 rules must run before the generic zero rules below, because those would
            // leave 零万, which the later 零万 step strips of its unit; 1000000 goes from 壹佰零拾万… to
            // 壹佰万… and ends as 壹佰万.
            lowString = lowString.Replace("零拾万", "万");
            lowString = lowString.Replace("零佰万", "万");

            // A zero digit drops its unit, so 1005 goes through 壹仟零佰零伍 to 壹仟零零伍.
            lowString = lowString.Replace("零拾", "零");
            lowString = lowString.Replace("零佰", "零");
            lowString = lowString.Replace("零仟", "零");
            // Removes 万 when the whole ten-thousands group is zero, so 100000000 ends as 壹亿 and
            // not 壹亿万.
            lowString = lowString.Replace("零万", "零");

            // Repeated passes shrink each run of zeros to one, e.g. 壹仟零零伍 becomes 壹仟零伍.
            for (i = 1; i <= 6; i++)            //连续有多个零时保留一个零
                lowString = lowString.Replace("零零", "零");

            lowString = lowString.Replace("零万", "万");
            // A zero left right before 亿 after collapsing is dropped: 100000000000 reaches 壹仟零亿
            // and becomes 壹仟亿.
            lowString = lowString.Replace("零亿", "亿");
            lowString = lowString.Replace("零零", "零");
            // Only a trailing zero after other characters is removed, so 100 gives 壹佰 while 0
            // keeps 零 and reads 零元整.
            if (lowString.Length > 1)               //去掉最后一个零
            {
                if (lowString.Substring(lowString.Length - 1, 1) == "零")
                    lowString = lowString.Remove(lowString.Length - 1, 1);
            }
            string deciminalUpper;  //小数部分转换,格式:.XXX
            deciminalUpper = "";
            // In the Chinese kind the 元 unit comes from this fraction text, so the integer part
            // carries no unit of its own.
            deciminalUpper = GetDecimalUpperDisplay(decString, upperLow, UpperCaseKind);
            return sign + lowString + deciminalUpper;
        }

        /// <summary>
        /// 得到传入的数字对应的大写
        /// </summary>
        /// <param name="value"></param>
        /// <param name="upperLow"></param>
        /// <param name="UpperCaseKind"></param>
        /// <returns></returns>
        private static string GetDecimalUpperDisplay(string value, string[] upperLow, NumberUpperCaseKind UpperCaseKind)
        {
            // ChinessDash reads every fraction digit after 点, trailing zeros included (1.50m gives
            // 壹点伍零); Chinese reads only the first two digits as 角 and 分 and drops the rest; any
            // other kind returns the empty string.
            string returnValue = string.Empty;
            if (UpperCaseKind == NumberUpperCaseKind.ChinessDash )
            {
                // An all-zero fraction adds nothing in this kind, so 3 gives just 叁.
                if (value.TrimEnd('0').Length == 0)
                    return "";
                returnValue = "点";
                foreach (char c in value)
                {
                    returnValue += upperLow[int.Parse(c.ToString())];
                }
            }
            if (UpperCaseKind == NumberUpperCaseKind.Chinese)
            {
                if (value.TrimEnd('0').Length == 0)
                    return "元整";
                returnValue = "元";
                // A single digit gives only 角, e.g. 0.5 becomes 零元伍角; a zero digit is still read,
                // so 0.05 becomes 零元零角伍分.
                if (value.Length < 2)
                    returnValue += upperLow[int.Parse(value[0].ToString())] + "角";
                if (value.Length >= 2)
                    returnValue += upperLow[int.Parse(value[0].ToString())] + "角" + upperLow[int.Parse(value[1].ToString())] + "分";
            }
            return returnValue;
        }

        /// <summary>
        /// 将数字根据小数点分成整数位和小数位
        /// </summary>
        /// <param name="value"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        private static string GetNumberBits(object value, int bit)
        {
            int pos = 0;
            // Text with an exponent gives "E", which GetUpper reports as too large.
            pos = value.ToString().IndexOf("E+");
            if (pos > 0)
            {
                return "E";
            }
            else
            {
                char[] splitter = { '.', '\t' }; //小数点
                string[] split = value.ToString().Split(splitter);

                // bit 0 asks for the integer part and bit 1 for the fraction; when the text has no
                // such part, "0" is returned.
                if (split.Length - 1 < bit)//小数位
                    return "0";
                return split[bit];
            }
        }
        #endregion

        #region{分母比较零值}
        public static double GetDivisionValue(double dividend, double divisor, double defaultValue=0)
        {
            // Divisors within ±1e-9 count as zero and give defaultValue instead of an infinity or
            // NaN, e.g. (10, 0) gives 0 and (10, 4) gives 2.5.
            if (Math.Abs(divisor) <= EightDoubleZero)
                return defaultValue;
            else 
                return dividend / divisor;
        }
        #endregion
    }
}
