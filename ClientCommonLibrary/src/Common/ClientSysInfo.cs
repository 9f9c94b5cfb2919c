using System;
using System.Windows.Browser;
using Galbenia.Windows.Common;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 客户端系统信息Activex控件检查 (as PassTokenInfoCommon does for the token driver).
    /// </summary>
    public static class ClientSysInfoCommon
    {
        /// <summary>
        /// 检查是否安装客户端系统信息Activex控件，如未安装则进行提示
        /// </summary>
        /// <returns>如安装返回true 否则返回false</returns>
        public static bool CheckSysInfoActiveXInstall()
        {
            return CheckSysInfoActiveXInstall(null);
        }

        /// <summary>
        /// 检查是否安装客户端系统信息Activex控件，如未安装则进行提示
        /// </summary>
        /// <param name="callAction">检查或提示结束后执行的回调</param>
        public static bool CheckSysInfoActiveXInstall(CallAction callAction)
        {
            try
            {
                ClientSysInfo ax = new ClientSysInfo();
                if (ax.Obj != null)
                {
                    if (callAction != null) callAction();
                    return true;
                }
            }
            catch
            {
            }
            MessageBox.Show("当前系统未安装必须的客户端系统信息控件。", delegate
            {
                if (callAction != null) callAction();
            });
            return false;
        }
    }

    /// <summary>
    /// 客户端系统信息Activex控件: files, registry, programs of the user's machine, reached through
    /// the browser's ActiveX object. The first commit does not name the control's ProgID; it is
    /// asked for here under this class's name.
    /// </summary>
    public class ClientSysInfo
    {
        private ScriptObject obj;

        public ClientSysInfo()
        {
            // Creating an unregistered control throws; the check above treats that as not installed.
            obj = HtmlPage.Window.CreateInstance("ActiveXObject", "ClientSysInfo.ClientSysInfo");
        }

        /// <summary>
        /// 底层的对象
        /// </summary>
        public ScriptObject Obj
        {
            get { return obj; }
        }

        public void SetFileDataLength(int length)
        {
            obj.Invoke("SetFileDataLength", length);
        }

        public void AddFileData(long index, byte data)
        {
            obj.Invoke("AddFileData", index, data);
        }

        public void SaveFileAndOpen(string fileName)
        {
            obj.Invoke("SaveFileAndOpen", fileName);
        }

        public void SaveToFile(string buffer, string path, string fileName)
        {
            obj.Invoke("SaveToFile", buffer, path, fileName);
        }

        public string LoadFileValue(string path, string fileName)
        {
            return Convert.ToString(obj.Invoke("LoadFileValue", path, fileName));
        }

        public string ExecuteApp(string appPath)
        {
            return Convert.ToString(obj.Invoke("ExecuteApp", appPath));
        }

        public string GetDialogPath(string filter)
        {
            return Convert.ToString(obj.Invoke("GetDialogPath", filter));
        }

        public string ReadRegister(string key, string name)
        {
            return Convert.ToString(obj.Invoke("ReadRegister", key, name));
        }

        public void RunCalc()
        {
            obj.Invoke("RunCalc");
        }
    }
}
