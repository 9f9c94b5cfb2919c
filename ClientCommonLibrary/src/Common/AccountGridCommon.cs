/*
 * Checks whether the AccountGrid voucher control can be created by building an AccountGridInfo and
 * disposing it at once, and treats any exception as meaning the control is missing or the wrong
 * version. When it is missing, the user is asked whether to install it, and choosing the first
 * button sends the current window to the setup package under the site's setup folder. The
 * overloads that take a CallAction run that callback right away on success, or from inside the
 * prompt's answer handler on failure.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using System.Windows.Browser;
using Carpa.Common;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 凭证服务类
    /// </summary>
    public class AccountGridCommon
    {
        /// <summary>
        /// 检查安装AccountGrid控件
        /// </summary>
        /// <returns>返回是否安装成功</returns>
        public static bool CheckAccountGridInfoActiveXInstall()
        {
            // Creating the object is the whole install test, and its result is thrown away at
            // once. Any exception, not just one specific type, lands in the catch and starts the
            // install prompt.
            try
            {
                AccountGridInfo accountInfo = new AccountGridInfo();
                accountInfo.DoDispose();
                return true;
            }
            catch
            {
                SetUpAccountGridInfoActiveX();
                return false;
            }
        }

        public static bool CheckAccountGridInfoActiveXInstall(CallAction callAction)
        {
            try
            {
                AccountGridInfo accountInfo = new AccountGridInfo();
                accountInfo.DoDispose();
                if (callAction != null)
                    callAction();
                return true;
            }
            catch
            {
                // The callback is wrapped so it runs only after the user answers, whichever button
                // is picked. The false return only reports that creation failed, not what the user
                // chose.
                SetUpAccountGridInfoActiveX(delegate()
                {
                    if (callAction != null)
                        callAction();
                });
                return false;
            }
        }

        /// <summary>
        /// 设置凭证行文组件
        /// </summary>
        public static void SetUpAccountGridInfoActiveX()
        {
            string strMessage = "当前系统未安装必须的财贸系列凭证组件或组件版本不对，是否现在进行安装？安装组件时请关闭IE窗口。";
            string[] strButtons = new string[2] { "     是     ", "     否     " };
            MessageBox.Ask(strMessage, strButtons, (int yes) =>
            {
                if (yes == 0)
                {
                    string backVal = BrowserUtils.ConvertUrl("~/setup/任我行财贸系列凭证组件.exe");
                    BrowserUtils.Navigate(backVal, "_self", "");
                }
            });
        }

        private static void SetUpAccountGridInfoActiveX(CallAction callAction)
        {
            MessageBox.Ask("当前系统未安装必须的财贸系列凭证组件或组件版本不对，是否现在进行安装？安装组件时请关闭IE窗口。", new string[] { "     是     ", "     否     " }, (int yes) =>
            {
                if (yes == 0)
                {
                    string backVal = BrowserUtils.ConvertUrl("~/setup/任我行财贸系列凭证组件.exe");
                    BrowserUtils.Navigate(backVal, "_self", "");
                }
                if (callAction != null)
                    callAction();
            });
        }
    }
}
