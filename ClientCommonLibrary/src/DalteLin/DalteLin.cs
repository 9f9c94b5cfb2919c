/*
 * Holds the range and total-cell settings for reading an analysis report (TRepAnalyseInfo) and
 * static helpers around the report component: a version check that prompts for installation when
 * it fails, default settings, and a file dialog. Each helper creates its own DalteLinInfo and
 * disposes it before returning a value from the component.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Carpa.Common;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.DalteLin
{
    /// <summary>
    /// 分析设置参数
    /// </summary>
    public class TRepAnalyseInfo
    {
        public string rasName = ""; // 名称
        public string rasFileName = ""; // 文件名称
        /// <summary>
        /// Rows and columns here are 1-based. DalteLinBook subtracts 1 from rasRowStart to get the
        /// component's row index.
        /// </summary>
        public int rasColStart = 1; // 起始列
        public int rasColEnd = 1; // 结束列
        public int rasRowStart = 1; // 起始行
        public int rasRowEnd = 1; // 结束行
        public int rasHurdle = 1; // 分栏
        public int rasNumberCol = 1; // 科目代码列
        public string rasTotalStart1 = "A1"; // 期初总计行的单元格坐标
        public string rasTotalEnd1 = "A1"; // 期末总计行的单元格坐标
        public string rasTotalStart2 = "A1"; // 期初总计行的单元格坐标
        public string rasTotalEnd2 = "A1"; // 期末总计行的单元格坐标
    }

    /// <summary>
    /// 封装DalteLin公共方法
    /// </summary>
    public static class DalteLin
    {
        /// <summary>
        /// 验证控件版本
        /// </summary>
        public static bool CheckDalteLinVersion()
        {
            // Any exception, such as the component failing to be created, is handled the same way
            // as a version mismatch: the install prompt is shown and false is returned.
            try
            {
                DalteLinInfo dalteLinInfo = new DalteLinInfo();

                // A false result leads to the install prompt even when some version of the
                // component is already installed.
                bool returnValue = dalteLinInfo.CheckVersion(1701001);

                dalteLinInfo.DoDispose();

                if (!returnValue)
                {
                    //已安装的情况下，再弹出安装框
                    SetUpDalteLinActiveX();
                    return false;
                }

                return true;
            }
            catch (System.Exception)
            {
                SetUpDalteLinActiveX();
                return false;
            }
        }

        /// <summary>
        /// 分析设置参数赋初值
        /// </summary>
        /// <returns></returns>
        public static TRepAnalyseInfo DefaultAnalyseInfo(string AName)
        {
            // Sets the same values as the field initializers, so the result differs from a new
            // TRepAnalyseInfo only in rasName, which becomes null if AName is null.
            TRepAnalyseInfo tempInfo = new TRepAnalyseInfo();

            tempInfo.rasName = AName;
            tempInfo.rasFileName = "";
            tempInfo.rasColStart = 1;
            tempInfo.rasColEnd = 1;
            tempInfo.rasRowStart = 1;
            tempInfo.rasRowEnd = 1;
            tempInfo.rasHurdle = 1;
            tempInfo.rasNumberCol = 1;
            tempInfo.rasTotalStart1 = "A1";
            tempInfo.rasTotalEnd1 = "A1";
            tempInfo.rasTotalStart2 = "A1";
            tempInfo.rasTotalEnd2 = "A1";

            return tempInfo;
        }

        /// <summary>
        /// 获取文件路径
        /// </summary>
        /// <param name="filterStr"></param>
        /// <returns></returns>
        public static string GetDialogPath(string filterStr)
        {
            // Any exception yields an empty string, so an empty result tells the caller that no
            // path is available, whatever the cause.
            try
            {
                DalteLinInfo dalteLin = new DalteLinInfo();

                string fileName = dalteLin.GetDialogPath(filterStr);

                dalteLin.DoDispose();

                return fileName;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 弹出控件安装窗口
        /// </summary>
        private static void SetUpDalteLinActiveX()
        {
            string messageText = "当前系统未安装必须的财务报表组件或组件版本不对，必须安装组件才能使用财务报表功能，是否现在进行安装？安装组件时请关闭IE窗口。";
            string[] strArc = new string[] { "     是     ", "     否     " };
            // The callback gets the index of the pressed button. Only 0, the first ("是") button,
            // navigates, and "_self" loads the installer in the current window, leaving the
            // current page.
            Galbenia.Windows.Common.MessageBox.Ask(messageText, strArc, (int yes) =>
            {
                if (yes == 0)
                {
                    string path = BrowserUtils.ConvertUrl("~/setup/财贸工贸财务报表组件.exe");
                    BrowserUtils.Navigate(path, "_self", "");
                }
            });
        }
    }
}
