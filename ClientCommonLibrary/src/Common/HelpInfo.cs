/*
 * Wraps a help object created through the browser window: the constructor creates it once, and
 * ExecHelp and CheckVersion forward calls to it by method name.
 */
using System.Windows.Browser;
namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 系统帮助实例化
    /// </summary>
    public class HelpInfo
    {
        private ScriptObject obj;

        public HelpInfo()
        {
            // The cast uses as, so obj is null when the result is not a ScriptObject, and every
            // later call then throws NullReferenceException.
            obj = HtmlPage.Window.CreateInstance("ActiveXObject", "HelpInfoCMSQ.HelpInfoCMSQForm") as ScriptObject;
        }
        /// <summary>
        /// 释放插件
        /// </summary>
        public void DoDispose()
        {
            System.GC.SuppressFinalize(obj);

        }
        /// <summary>
        /// 使用系统帮助
        /// </summary>
        /// <param name="szItem">帮助索引</param>
        public void ExecHelp(string szItem)
        {
            obj.Invoke("ExecSelfHelp", VersionSystem.PubMainVersion, VersionSystem.PubOtherVersion, szItem);
        }

        /// <summary>
        /// 使用系统帮助
        /// </summary>
        /// <param name="filePath">帮助文件路径</param>
        /// <param name="szItem">帮助索引</param>
        public void ExecHelp(string filePath, string szItem)
        {
            obj.Invoke("ExecHelp", filePath, szItem);
        }

        /// <summary>
        /// 验证帮助版本
        /// </summary>
        /// <param name="versionNo"></param>
        /// <returns></returns>
        public bool CheckVersion(int versionNo)
        {
            // ToString runs on the returned value before conversion, so a null return throws
            // NullReferenceException.
            return AppUtils.ToBoolean(obj.Invoke("CheckVersion", versionNo).ToString());
        }

    }
}
