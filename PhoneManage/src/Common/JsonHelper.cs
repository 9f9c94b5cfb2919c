/*
 * Builds JSON fragments for the phone replies by hand. A table becomes a named array of objects in
 * which every value is a JSON string, and a bill-check table becomes escaped message text. All
 * names and values go through JsonConvert.ToString, so Newtonsoft does the quoting and escaping.
 */
using System;
using System.Data;
using System.Text;

using Newtonsoft.Json;

namespace PhoneManage.Common
{
    /// <summary>
    /// 手机端回复的Json片段：回复由 "名称":值 的成员拼接而成，外层的大括号由调用者添加
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 表转换为 "AName":[{"列名":"值",...},...]，值一律为文本（与回复中的其它成员一致）
        /// </summary>
        public static string ToJson(DataTable ATable, string AName)
        {
            return ToJson(ATable, AName, false);
        }

        /// <summary>
        /// 同 ToJson，金额（数值列）保留两位小数
        /// </summary>
        public static string ToSalaryJson(DataTable ATable, string AName)
        {
            // Money mode touches only decimal, double and float values; integers still go through
            // Convert.ToString.
            return ToJson(ATable, AName, true);
        }

        private static string ToJson(DataTable ATable, string AName, bool AMoney)
        {
            StringBuilder sb = new StringBuilder();
            // JsonConvert.ToString returns the name quoted and escaped; for example, orders gives
            // "orders":[.
            sb.Append(JsonConvert.ToString(AName)).Append(":[");
            // A null table and a table with no rows both give an empty array, such as "orders":[].
            if (ATable != null)
            {
                for (int i = 0; i < ATable.Rows.Count; i++)
                {
                    // A comma goes before each element after the first, so no trailing comma is
                    // written.
                    if (i > 0)
                        sb.Append(",");
                    sb.Append("{");
                    for (int j = 0; j < ATable.Columns.Count; j++)
                    {
                        if (j > 0)
                            sb.Append(",");
                        sb.Append(JsonConvert.ToString(ATable.Columns[j].ColumnName)).Append(":");
                        // Every value is written as a JSON string, numbers included: 3 becomes
                        // "3".
                        sb.Append(JsonConvert.ToString(ValueText(ATable.Rows[i][j], AMoney)));
                    }
                    sb.Append("}");
                }
            }
            sb.Append("]");
            return sb.ToString();
        }

        private static string ValueText(object AValue, bool AMoney)
        {
            // Null and DBNull become "", not JSON null.
            if (AValue == null || AValue == DBNull.Value)
                return "";
            // Dates become text in a year-month-day hour:minute:second pattern.
            if (AValue is DateTime)
                return ((DateTime)AValue).ToString("yyyy-MM-dd HH:mm:ss");
            // ToString("0.00") rounds to two places: 12.5 gives "12.50" and 3.456 gives "3.46".
            if (AMoney && (AValue is decimal || AValue is double || AValue is float))
                return Convert.ToDecimal(AValue).ToString("0.00");
            // Everything else goes through Convert.ToString with the current culture.
            return Convert.ToString(AValue);
        }

        /// <summary>
        /// 单据检查表（msgtype 为0是错误，其它为需确认的提示；errmsg 为提示文字，qtymsgtype 不为0时带商品名称 pfullname）
        /// 转换为回复 "msg" 中的文字（已按Json转义，不带引号）。检查单据模式下提示也作为错误列出；
        /// 否则只列错误，没有错误时列出提示
        /// </summary>
        public static string FormatDbMsg(DataTable ADbMsg, int APhpServerVersion, bool AIsCheckBillMode, ref int ARetCode)
        {
            if (ADbMsg == null || ADbMsg.Rows.Count == 0)
                return "";
            StringBuilder errors = new StringBuilder();
            StringBuilder confirms = new StringBuilder();
            // The pfullname column is optional; when it is absent, qtymsgtype is not read either.
            bool hasName = ADbMsg.Columns.Contains("pfullname");
            foreach (DataRow row in ADbMsg.Rows)
            {
                string text = Convert.ToString(row["errmsg"]);
                // For example, pfullname 螺丝 with errmsg 库存不足 gives 螺丝：库存不足.
                if (hasName && Convert.ToInt32(row["qtymsgtype"]) != 0)
                    text = Convert.ToString(row["pfullname"]) + "：" + text;
                // Take one error row A (msgtype 0) and one prompt row B (msgtype 1). Normally A
                // goes to errors and B to confirms; in check-bill mode both go to errors, giving
                // A, a line break, then B.
                StringBuilder target = (Convert.ToInt32(row["msgtype"]) == 0 || AIsCheckBillMode) ? errors : confirms;
                if (target.Length > 0)
                    target.Append("\n");
                target.Append(text);
            }
            // The prompts are returned only when no row counted as an error.
            string msg = errors.Length > 0 ? errors.ToString() : confirms.ToString();
            string quoted = JsonConvert.ToString(msg);
            // Cutting the first and last characters drops the quotes that JsonConvert added,
            // leaving the escaped text. A line break arrives as the two characters \ and n.
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
