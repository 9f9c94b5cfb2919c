/*
 * Static helpers shared by the client pages. There are converters that never throw and fall back
 * to zero, false, empty text or the current time. There are comma-list and case-insensitive string
 * tests, and a version label for the title or logon screen. Other helpers start the help control
 * and offer to install it, close the browser window, and open task pages through ActionManager
 * with optional parameters and an after-create callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using System.Windows.Browser;
using Carpa.Common;
using Galbenia.Windows.Controls;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 应用工具
    /// </summary>
    public static class AppUtils
    {
        /// <summary>
        /// 行业版页面路径的前缀: the pages of IndustryTradeClient are opened as
        /// "IndustryTrade/&lt;area&gt;/....gaml", as the other callers write them.
        /// </summary>
        public const string ImportsPrefix = "IndustryTrade";

        /// <summary>
        /// The text's UTF-8 bytes as Base64.
        /// </summary>
        public static string Base64Encode(string value)
        {
            // A null value is encoded as an empty string, so the result is "". For example, "ab"
            // gives "YWI=".
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        /// <summary>
        /// 获得程序版本号
        /// </summary>
        /// <returns>返回字符串</returns>
        public static string GetVersionString(bool logOnForm)
        {
            // With online verification the name and the version number are joined by "<S>";
            // without it they are joined directly. The trial suffix is added only when logOnForm
            // is false and SysDef.IsTrial is true, so the logon form never shows it.
            if (VersionSystem.OnlineVerify) //是否已接入财贸中心产品注册中心。
    {
                if (logOnForm || SysDef.IsTrial == false)
                    return VersionSystem.AppName + "<S>" + VersionSystem.PubVersionNo + VersionSystem.DemoVersion;
                else
                {
    
                        return VersionSystem.AppName + "<S>" + VersionSystem.PubVersionNo + "-试用版" + VersionSystem.DemoVersion;
                }
            }
            else
            {
                if (logOnForm || SysDef.IsTrial == false)
                    return VersionSystem.AppName + VersionSystem.PubVersionNo + VersionSystem.DemoVersion;
                else
                    return VersionSystem.AppName + VersionSystem.PubVersionNo + "-试用版" + VersionSystem.DemoVersion;
            }
        }

        /// <summary>
        /// Only parsing is tested here, and the parsed value is discarded. Empty text returns false
        /// before any parse is tried, and text Convert.ToDateTime rejects also gives false.
        /// </summary>
        public static bool IsLegalDate(object sDate)
        {
            if (!string.IsNullOrEmpty(sDate.ToString()))
            {
                try
                {
                    Convert.ToDateTime(sDate);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Unparsable input falls back to the current date and time. A null value does not throw,
        /// though: Convert.ToDateTime(null) returns DateTime.MinValue, and that is returned.
        /// </summary>
        public static DateTime ToDateTime(object sValue)
        {
            DateTime result = DateTime.Now;
            try
            {
                result = Convert.ToDateTime(sValue);
            }
            catch
            {
                return DateTime.Now;
            }
            return result;
        }

        /// <summary>
        /// The result is either "" or a date in yyyy-MM-dd form. The time part is dropped, and
        /// anything IsLegalDate rejects gives "".
        /// </summary>
        public static string ToShortDateString(object value)
        {
            if (value == null)
                return "";
            else
            {
                string result = "";
                try
                {

                    if (IsLegalDate(value))
                       result = Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                }
                catch
                {
                    return "";
                }
                return result;
            }
        }

        /// <summary>
        /// 将数据对象转换为不报错的浮点数
        /// </summary>
        /// <param name="sValue">输入的字符串</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>返回浮点数，不会流出异常</returns>
        public static double ToDoubleDefault(object sValue, double defaultValue)
        {
            double result = defaultValue;
            try
            {
                result = Convert.ToDouble(sValue);
            }
            catch
            {
                return defaultValue;
            }
            return result;
        }

        /// <summary>
        /// 小数点转换
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static double ToDouble(object sValue)
        {
            double result = 0;
            try
            {
                result = Convert.ToDouble(sValue);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        public static double ToTotal(object sValue)
        {
            double result = 0;
            try
            {
                result = Func.Round(Convert.ToDouble(sValue),2);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        /// <summary>
        /// Convert.ToInt32 rounds a double to the nearest even integer, so 3.5 gives 4 and 2.5
        /// gives 2. The text "3.7" cannot be parsed as an integer, so it throws here and returns 0.
        /// Overflowing values also return 0.
        /// </summary>
        public static int ToInt32(object sValue)
        {
            int result = 0;
            try
            {
                result = Convert.ToInt32(sValue);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        public static long ToInt64(object sValue)
        {
            long result = 0;
            try
            {
                result = Convert.ToInt64(sValue);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        /// <summary>
        /// This overload is picked whenever the argument is typed as string. Only "1" or "true" in
        /// any letter case count as true, so "yes" and "0" are false.
        /// </summary>
        public static bool ToBoolean(string value)
                {
            if (string.IsNullOrEmpty(value))
                return false;
            else
            {
                    return value == "1" || value.ToLower() == "true";
                    }
            }
        
        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False" text, so an object holding the string
        /// "1" fails and returns false, unlike the string overload. Numbers convert as non-zero is
        /// true.
        /// </summary>
        public static bool ToBoolean(object value)
        {
            bool result = false;
            try
            {
                result = Convert.ToBoolean(value);
            }
            catch
            {
                return false;
            }
            return result;
        }
    

        /// <summary>
        /// Cuts the text to at most dicimal characters after the first '.', with no rounding. For
        /// example, with dicimal 4, "3.1415926" becomes "3.1415", and "2.5" or "12" are returned as they are.
        /// </summary>
        public static string GetFormatDigitStr(string sValue, int dicimal)
        {
            if( sValue == null )
                return null;

            if (sValue.IndexOf('.') >= 0)
                sValue = sValue.Substring(0, (sValue.IndexOf('.') + dicimal + 1 < sValue.Length ? sValue.IndexOf('.') + dicimal + 1 : sValue.Length));
            return sValue;
        }

        /// <summary>
        /// For two string arguments, C# picks this comma-splitting overload over the params one. So
        /// CheckExists("b", "a,b") splits "a,b" and returns true. The match is exact and
        /// case-sensitive.
        /// </summary>
        public static bool CheckExists(string chkStr, string arrStr)
        {
            foreach (string s in arrStr.Split(','))
                if (s == chkStr)
                    return true;
            return false;
        }

        public static bool CheckExists(string chkStr, params string[] arrStr)
        {
            foreach (string s in arrStr)
                if (s == chkStr)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns true if chkStr contains any comma-separated piece, for example ("abc123",
        /// "x,12") is true. An empty piece, as from "a,,b" or a trailing comma, is contained in
        /// every string, so the result is then always true.
        /// </summary>
        public static bool CheckExists2(string chkStr, string arrStr)
        {
            foreach (string s in arrStr.Split(','))
                if (chkStr.Contains(s))
                    return true;
            return false;
        }

        /// <summary>
        /// A plain substring test: arrStr is not split on commas here.
        /// </summary>
        public static bool CheckExists3(string chkStr, string arrStr)
        {
            return chkStr.Contains(arrStr);
        }

        /// <summary>
        /// 忽略大小写，判断两个字符串是否相同
        /// </summary>
        /// <param name="AValue1"></param>
        /// <param name="AValue2"></param>
        /// <returns></returns>
        public static bool SameText(string AValue1, string AValue2)
    {
            // Null and empty text count as the same value, so SameText(null, "") is true.
            // Otherwise both sides are lower-cased and compared, so "Abc" equals "aBC".
            if (string.IsNullOrEmpty(AValue1) && !string.IsNullOrEmpty(AValue2))
                return false;
            else if (!string.IsNullOrEmpty(AValue1) && string.IsNullOrEmpty(AValue2))
                return false;
            else if (string.IsNullOrEmpty(AValue1) && string.IsNullOrEmpty(AValue2))
                return true;
            else
                return AValue1.ToLower().Equals(AValue2.ToLower());
        }//SameText

        /// <summary>
        /// 嵌入操作手册的ActiveX控件，用于显示操作手册
        /// </summary>
        /// <param name="szItem">活动的Action窗口关联的操作手册文件名</param>
        public static void ExecHelp(string szItem, bool useIEDialog = false)//帮助按钮点击事件
        {
            // Both a false CheckVersion result and any exception, including failure to create
            // HelpInfo, lead to the install prompt. The help item is opened only when the version
            // check passes.
            try
            {
                HelpInfo AHelp = new HelpInfo();

                bool result = AHelp.CheckVersion(1701001);
                if (result == false)//如果版本不对，则要重新更新
                    SetUpHelpActiveX(useIEDialog);
                else
                    AHelp.ExecHelp(szItem);

            }
            catch (Exception)//没有安装控件
            {
                SetUpHelpActiveX(useIEDialog);
            }
        }

        /// <summary>
        /// 检查安装CSH主控件
        /// </summary>
        private static void SetUpHelpActiveX(bool useIEDialog)
        {
            // Nothing is shown while CarpaBrowser.IsRunning is true. Otherwise useIEDialog chooses
            // between the browser's own blocking confirm box and the library's
            // MessageBox.ConfirmOk, which navigates from a callback. Both routes send the current
            // window to the same setup package.
            if (!CarpaBrowser.IsRunning)
            {
                if (!useIEDialog)
                {
                    MessageBox.ConfirmOk("当前系统未安装必须的帮助组件或组件版本不对，必须安装组件才能使用帮助，是否现在进行安装？安装组件时请关闭IE窗口。",
                        () =>
                        {
                            string backVal = BrowserUtils.ConvertUrl("~/setup/财贸双全.Net帮助组件.exe");
                            BrowserUtils.Navigate(backVal, "_self", "");
                        });
                }
                else
                {
                    if (System.Windows.Browser.HtmlPage.Window.Confirm("当前系统未安装必须的帮助组件或组件版本不对，必须安装组件才能使用帮助，是否现在进行安装？安装组件时请关闭IE窗口。"))
                    {
                        string backVal = BrowserUtils.ConvertUrl("~/setup/财贸双全.Net帮助组件.exe");
                        BrowserUtils.Navigate(backVal, "_self", "");
                    }
                }
            }
        }

        /// <summary>
        /// 关闭Web客户端
        /// </summary>
        public static void CloseApplication()
        {
            // 关掉浏览器，避免抛出异常
            ((ScriptObject)HtmlPage.Window).SetProperty("opener", null);
            // The steps run in order: opener is cleared, the window is navigated to an empty URL
            // in place, close is invoked, and then the parent window is asked to close, for the
            // case where the page sits in a frame.
            BrowserUtils.Navigate("", "_self", "");
            ((ScriptObject)HtmlPage.Window).Invoke("close");
            HtmlPage.Window.Eval("window.parent.close()");
        }

        public static void LogonCloseApplication()
        {
            // 关掉浏览器，避免抛出异常
            ((ScriptObject)HtmlPage.Window).SetProperty("opener", null);
            BrowserUtils.Navigate("", "_self", "");
            ((ScriptObject)HtmlPage.Window).Invoke("close");
            // This differs from CloseApplication only here: the parent's opener is cleared as well
            // before the parent is closed.
            HtmlPage.Window.Eval("window.parent.opener = null");
            HtmlPage.Window.Eval("window.parent.close()");
        }

        /// <summary>
        /// 显示任务窗体
        /// </summary>
        /// <param name="pageName">窗体名称</param>
        public static void ShowPage(string pageName, IHashObject pageParams)
        {
            // pageParams is handed to the action as the event value. Only
            // InvalidOperationException is turned into the file-not-found message; any other
            // exception from ExecuteAction reaches the caller.
            PageActionExecuteParam pEvent = new PageActionExecuteParam();
            pEvent.Value = pageParams;

            try
            {
                ActionManager.ExecuteAction(pageName, pEvent);
            }
            catch (InvalidOperationException)
            {
               MessageBox.Show("系统找不到指定的文件。");
            }
        }

        public static void ShowPage(string pageName, IHashObject pageParams, AfterPageCreate OnAfterPageCreate)
        {
            PageActionExecuteParam pEvent = new PageActionExecuteParam();
            pEvent.Value = pageParams;

            // The handler passes the sender to the callback as a Form. If the sender is not a
            // Form, the callback receives null. A null callback is skipped.
            pEvent.ExecuteEvent += (sender, e) =>
            {
                Form form = sender as Form;
                if (OnAfterPageCreate != null)
                    OnAfterPageCreate(form);
            };

            try
            {
                ActionManager.ExecuteAction(pageName, pEvent);
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("系统找不到指定的文件。");
            }
        }

        /// <summary>
        /// Same as the three-argument overload, but formParams is also set on FormParams.
        /// </summary>
        public static void ShowPage(string pageName, IHashObject pageParams, IHashObject formParams, AfterPageCreate OnAfterPageCreate)
        {
            PageActionExecuteParam pEvent = new PageActionExecuteParam();
            pEvent.Value = pageParams;
            pEvent.FormParams = formParams;

            pEvent.ExecuteEvent += (sender, e) =>
            {
                Form form = sender as Form;
                if (OnAfterPageCreate != null)
                    OnAfterPageCreate(form);
            };

            try
            {
                ActionManager.ExecuteAction(pageName, pEvent);
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("系统找不到指定的文件。");
            }
        }

        /// <summary>
        /// 显示任务窗体
        /// </summary>
        /// <param name="pageName">任务窗体名称</param>
        public static void ShowPage(string pageName)
        {
            // This overload passes no parameter object to the action.
            try
            {
                ActionManager.ExecuteAction(pageName);
            }
            catch (InvalidOperationException)
            {
               MessageBox.Show("系统找不到指定的文件。");
            }
        }

        public static void ShowPage(string pageName, AfterPageCreate OnAfterPageCreate)
        {
            PageActionExecuteParam pEvent = new PageActionExecuteParam();

            pEvent.ExecuteEvent += (sender, e) =>
            {
                Form form = sender as Form;
                if (OnAfterPageCreate != null)
                    OnAfterPageCreate(form);
            };

            try
            {
                ActionManager.ExecuteAction(pageName, pEvent);
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("系统找不到指定的文件。");
            }
        }

     
    }
}
