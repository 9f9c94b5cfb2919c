/*
 * Checks whether the browser can create the security-key ActiveX control and, if it cannot, asks
 * the user whether to download its installer. PassTokenInfo wraps the scripted control and reads
 * the key's serial number, level and product code through it. The check methods create a
 * PassTokenInfo and treat a null object or any exception as "not installed". Both fall through to
 * the setup prompt, whose overloads differ only in running a caller callback afterwards.
 */
using System;

using System.Windows.Browser;

using Galbenia.Windows.Common;

using Carpa.Common;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 任我行安全钥匙驱动信息Activex控件检查与安装
    /// </summary>
    public class PassTokenInfoCommon
    {
        /// <summary>
        /// 检查是否安装授权信息Activex控件，如未安装则进行提示
        /// </summary>
        /// <returns>如安装返回true 否则返回false</returns>
        public static bool CheckPassTokenInfoActiveXInstall()
        {
            try
            {
                // Creation may either throw or leave Obj null when the control is unavailable;
                // both outcomes are handled the same way below.
                PassTokenInfo ax = new PassTokenInfo();

                if (ax != null && ax.Obj != null)
                {
                    // The probe instance is released only on the success path; it is not kept for
                    // later use.
                    ax.DoDispose();
                    return true;
                }
                else
                {
                    SetUpPassTokenInfoActiveX();

                    return false;
                }
            }
            catch
            {
                // Any exception while creating the control counts as a missing driver, so the
                // install prompt is shown here too.
                SetUpPassTokenInfoActiveX();

                return false;
            }
        }

        /// <summary>
        /// 检查是否安装授权信息Activex控件，如未安装则进行提示
        /// </summary>
        /// <param name="callAction">检查或提示结束后执行的回调</param>
        /// <returns>如安装返回true 否则返回false</returns>
        public static bool CheckPassTokenInfoActiveXInstall(CallAction callAction)
        {
            try
            {
                PassTokenInfo ax = new PassTokenInfo();

                if (ax != null && ax.Obj != null)
                {
                    ax.DoDispose();
                    // On success the callback runs immediately, before true is returned.
                    if (callAction != null) callAction();
                    return true;
                }
                else
                {
                    // When the control is missing, callAction is not run here but from the
                    // prompt's closed handler, whichever button the user picks.
                    SetUpPassTokenInfoActiveX(new CallAction(() =>
                    {
                        if (callAction != null) callAction();
                    }));

                    return false;
                }
            }
            catch
            {
                SetUpPassTokenInfoActiveX(new CallAction(() =>
                {
                    if (callAction != null) callAction();
                }));

                return false;
            }
        }

        /// <summary>
        /// 安装授权信息Activex控件
        /// </summary>
        public static void SetUpPassTokenInfoActiveX()
        {
            string msg = "当前系统未安装必须的任我行安全钥匙驱动或驱动版本不对，" +
                "是否现在进行安装？安装驱动时请关闭IE窗口。";

            string[] buttons = new string[] { "     是     ", "     否     " };

            MessageBox.Ask(msg, buttons, new MessageBoxAskClosedHandler(delegate(int yes)
            {
                // Index 0 is the first button in the array, so only that choice starts the
                // installer download.
                if (yes == 0)
                {
                    string target = BrowserUtils.ConvertUrl("~/setup/任我行安全钥匙驱动.exe");

                    // Navigating with "_self" replaces the current page with the installer URL,
                    // resolved from the application root by ConvertUrl.
                    BrowserUtils.Navigate(target, "_self", "");
                }
            }));
        }


        /// <summary>
        /// 安装授权信息Activex控件
        /// </summary>
        /// <param name="callAction">提示关闭后执行的回调</param>
        public static void SetUpPassTokenInfoActiveX(CallAction callAction)
        {
            string msg = "当前系统未安装必须的任我行安全钥匙驱动或驱动版本不对，" +
                "是否现在进行安装？安装驱动时请关闭IE窗口。";

            string[] buttons = new string[] { "     是     ", "     否     " };

            MessageBox.Ask(msg,
                buttons,
                new MessageBoxAskClosedHandler(delegate(int yes)
                {
                    if (yes == 0)
                    {
                        string target = BrowserUtils.ConvertUrl("~/setup/任我行安全钥匙驱动.exe");

                        BrowserUtils.Navigate(target, "_self", "");
                    }

                    // The callback runs after the answer is handled, for either button, and after
                    // any navigation request has been issued.
                    if (callAction != null) callAction();
                })
            );
        }

    }

    public class PassTokenInfo
    {
        private ScriptObject obj;

        public PassTokenInfo()
        {
            // Uses the window's ActiveXObject constructor with a ProgID, so creation works only
            // where the browser exposes ActiveXObject.
            obj = HtmlPage.Window.CreateInstance("ActiveXObject", "GraspPassTokenInfo.GraspPassTokenForm");
        }

        /// <summary>
        /// 完成清理
        /// </summary>
        public void DoDispose()
        {
            GC.SuppressFinalize(obj);
        }

        /// <summary>
        /// 底层的对象
        /// </summary>
        public ScriptObject Obj
        {
            get { return obj; }
        }

        /// <summary>
        /// 任我行安全钥匙序列号
        /// </summary>
        public string PassSerialNo
        {
            get
            {
                try
                {
                    // Any failure, including a null obj or a null return from the control, yields
                    // an empty string rather than an exception.
                    return this.obj.Invoke("GetTokenSerialNo").ToString();
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 任我行安全钥匙等级
        /// </summary>
        public int PassLeveal
        {
            get
            {
                try
                {
                    // Failures return 0, so a caller cannot tell a real level of 0 from a failed
                    // read.
                    return AppUtils.ToInt32(this.obj.Invoke("GetTokenPassLevel"));
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 任我行产品标识符
        /// </summary>
        public string PassCode
        {
            get
            {
                try
                {
                    // Same pattern as PassSerialNo: one call into the control per read, with an
                    // empty string on any error.
                    return this.obj.Invoke("GetProductCode").ToString();
                }
                catch
                {
                    return "";
                }
            }
        }
    }
}
