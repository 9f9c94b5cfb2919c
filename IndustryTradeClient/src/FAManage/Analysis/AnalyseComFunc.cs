/*
 * Helpers for the finance analysis screens: a format check for cell names, the path of a
 * trade-specific report template, and text formatting of analysis periods. Only GetTradeReportPath
 * uses state, taking its root folder from reportInfo and the trade code from a server call.
 */
using System;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.DalteLin;
using IndustryTradeServer.FAManage.Analysis.Proxy;

namespace IndustryTradeClient.FAManage.Analysis
{
    public class AnalyseComFunc
    {
        private DalteLinInfo reportInfo = new DalteLinInfo();
        public string settingFile = "FinanceAnalyseCfg.ini";

        public AnalyseComFunc()
        {
        }

        #region 分析管理通用函数

        /// <summary>
        /// 验证列单元格的名称形式
        /// </summary>
        public bool CheckCellName(string cellName)
        {
            // A valid name is a letter, then one letter or digit, then digits only. "A1", "AB12"
            // and "A123" pass, while "A", "1A", "ABC" and "A-1" fail. char.IsLetter accepts any
            // Unicode letter, not only A to Z.
            if (string.IsNullOrEmpty(cellName) || cellName.Length <= 1)
                return false;

            char[] chars = cellName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                //验证是否是字母或者数字
                if (!char.IsLetterOrDigit(chars[i]))
                    return false;

                //第一位是数字
                if ((i == 0) && (!char.IsLetter(chars[i])))
                    return false;

                if ((i >= 2) && char.IsLetter(chars[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 按行业编码构造报表完整路径
        /// </summary>
        public string GetTradeReportPath(string defaultName)
        {
            AnalyseComFuncServiceProxy analyseService = new AnalyseComFuncServiceProxy();
            string tradeCode = analyseService.GetSysValue();
            // Only the first character of the code is checked. If the code is empty or starts with
            // anything other than 0 to 8, folder "0" is used, so "9" falls back to "0". A code "3"
            // gives root\GCP\3\name.
            if (string.IsNullOrEmpty(tradeCode) || "012345678".IndexOf(tradeCode[0]) < 0)
                tradeCode = "0";

            return string.Format("{0}\\GCP\\{1}\\{2}", reportInfo.GetDalteLinPath(), tradeCode, defaultName);
        }

        /// <summary>
        /// 季转换成期间
        /// </summary>
        public static string SeasontoPeriod(int season)
        {
            // Quarters 1 to 4 map to month ranges; any other number gives an empty string.
            switch (season)
            {
                case 1: return "01-03";
                case 2: return "04-06";
                case 3: return "07-09";
                case 4: return "10-12";
                default: return "";
            }
        }

        /// <summary>
        /// 格式化分析期间
        /// </summary>
        public static string FormatAnalysePeriod(int nItem, int nPeriod)
        {
            // nPeriod holds the year above the hundreds and the period in its last two digits. For
            // nItem 0, 503 gives "5年03期". For nItem 1 the last two digits are a quarter, so 502
            // gives "5年04-06期". Any other nItem returns an empty string.
            if (nItem == 0)
                return (nPeriod/100).ToString()+"年"+string.Format("{0:D2}", nPeriod%100)+"期";
            else if (nItem == 1)
                return (nPeriod/100).ToString()+"年"+SeasontoPeriod(nPeriod%100)+"期";
            else return "";
        }

        #endregion
    }
}
