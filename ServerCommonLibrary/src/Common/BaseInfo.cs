/*
 * Works out the next user code for a basic-information table from the largest existing code under
 * one parent. GetNextUserCode takes the table from the subclass's GetTableName, and GetMaxUserCode
 * fetches the current maximum. GetNextUserNewCode then finds the trailing run of digits with
 * DigitIndexOf, and GetNewCode increments that run while keeping its prefix and zero padding. When
 * a code cannot be increased, the path returns the old maximum, the prefix or an empty string
 * instead of throwing, so a caller may get back a code that already exists.
 */
using System;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
    public class BaseInfo : BaseBasicInfo
    {
        /// <summary>
        /// Together with maxDigit this caps the numeric part at ten digits; a value at or above
        /// this bound is not incremented.
        /// </summary>
        private static long maxNo = 9999999999L;
        private static int maxDigit = 10;

        /// <summary>
        /// 编码的最大位数
        /// </summary>
        public static int MaxDigit
        {
            get
            {
                return maxDigit;
            }
        }

        /// <summary>
        /// 编码的最大指
        /// </summary>
        public static long MaxNo
        {
            get
            {
                return maxNo;
            }
        }

        #region 获得基本资料表的下一个编码
        /// <summary>
        /// Returns the index of the last non-digit character, or -1 when the string is all digits
        /// or empty; for "AB012" it gives 1, so the digits start at index 2.
        /// </summary>
        private int DigitIndexOf(string userCode)
        {
            int ret = -1;
            for (int i = userCode.Length - 1; i >= 0; i--)
            {
                string num = "0123456789";
                if (!num.Contains(userCode[i].ToString()))
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Ordering is by usercode length, then text, so "10" sorts above "9". Any database error gives an
        /// empty result, which makes the next code empty.
        /// </summary>
        private string GetMaxUserCode(string tableName, string partypeid, string mode)
        {
            string sql = "";
            // Only the table name is formatted into the statement text; the parent id is passed as
            // a parameter.
            if (tableName.ToLower() == "atypecw")
                sql = string.Format("Select Top 1 UserCode From {0} Where ParID = @ParID and deleted<>1 Order By Len(usercode) Desc, usercode Desc", tableName);
            else if (tableName.ToLower() == "btype")
            {
                // For btype, mode "bs" in any case limits the search to rows with IsClient = 0,
                // and any other mode limits it to IsClient = 1.
                if (mode.ToLower() == "bs")
                    sql = "Select Top 1 UserCode From [BType] Where ParID = @ParID and IsClient = 0 Order By Len(usercode) Desc, usercode Desc";
                else
                    sql = "Select Top 1 UserCode From [BType] Where ParID = @ParID and IsClient = 1 Order By Len(usercode) Desc, usercode Desc";
            }
            else
                sql = string.Format("Select Top 1 UserCode From {0} Where ParID = @ParID Order By Len(usercode) Desc, usercode Desc", tableName);

            string result = string.Empty;
            try
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    db.AddParameter("@ParID", partypeid ?? string.Empty);
                    // Convert.ToString turns a null scalar into an empty string, and
                    // GetNextUserNewCode passes that empty string straight back.
                    result = Convert.ToString(db.ExecuteScalerSQL(sql));
                }
            }
            catch
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// 根据上级类别代码和基本资料表名称获得下一个编码
        /// </summary>
        /// <param name="parTypeId">上级类别代码</param>
        /// <param name="mode">模式</param>
        /// <returns></returns>
        public string GetNextUserCode(string parTypeId, string mode)
        {
            string tableName = GetTableName().Trim();
            // The comparison is case-sensitive, so only "PS" switches the lookup to the Position
            // table.
            if (mode == "PS")//请注意职位信息档特殊处理
                tableName = "Position";

            if (tableName == string.Empty)
                return string.Empty;

            //找到上级类别代码对应的所有代码记录上的最大代码
            string maxUserCode = GetMaxUserCode(tableName, parTypeId, mode);

            return GetNextUserNewCode(maxUserCode, tableName);
        }

        private string GetNextUserNewCode(string maxUserCode, string tableName)
        {
            if (maxUserCode == "")
                return "";

            int len = maxUserCode.Length;
            int digitIndex = DigitIndexOf(maxUserCode);
            // 全为数字
            if (digitIndex + 1 == len)
            {
                return maxUserCode;
            }
            // 数字前带有字符
            else
            {
                // A digit run longer than MaxDigit is split so only its last ten digits count:
                // "A123456789012" gives index 2, prefix "A12" and number part "3456789012".
                if (len - (digitIndex + 1) > MaxDigit)
                    digitIndex = len - MaxDigit - 1;
            }

            String resultCode = GetNewCode(maxUserCode, len, digitIndex);

            //user_code长度为50 | 26
            int maxCodeLen = (tableName.ToUpper() == "PTYPE" ||
                          tableName.ToUpper() == "CUSTOM1" ||
                          tableName.ToUpper() == "CUSTOM2") ? 50 : 26;

            // A result longer than the column limit falls back to the old maximum rather than
            // being truncated.
            if (resultCode.Length > maxCodeLen)
                return maxUserCode;
            else
                return resultCode;
        }

        private string GetNewCode(string maxUserCode, int len, int pos)
        {
            string prefix, code;
            if (pos < 0)
            {
                prefix = string.Empty;
                code = maxUserCode;
            }
            else
            {
                prefix = maxUserCode.Substring(0, pos + 1);
                code = maxUserCode.Substring(pos + 1, len - (pos + 1));
                if (code == "")
                    code = prefix;
            }

            int codeLen = code.Length;
            long num = 0;
            try
            {
                num = long.Parse(code);
            }
            catch
            {
                // A number part that long.Parse rejects yields only the prefix.
                return prefix;
            }

            // 数字为负数或数字长度大于最大位数
            if (num < 0 || codeLen > MaxDigit || num >= MaxNo)
            {
                return maxUserCode;
            }
            // 用户代码码增加
            num++;

            string result = string.Empty;
            // Shorter results are zero-padded to the old width, so "A009" becomes "A010".
            // Otherwise the number grows: "A99" becomes "A100" and "999" becomes "1000".
            if (num.ToString().Length < codeLen)
                result = prefix + num.ToString(new String('0', codeLen).ToString());
            else
            {
                // 等于最大长度
                if (maxUserCode.Length == codeLen)
                    result = num.ToString();
                else
                    result = prefix + num;
            }

            return result;
        }
        #endregion   
    }
}
