/*
 * Wraps the DalteLinInfo.DalteLinForm ActiveX object created in the constructor, with every method
 * forwarding to obj.Invoke and converting the reply. Replies become text with ToString, numbers
 * through AppUtils.ToInt32, so anything non-numeric becomes 0, and flags through
 * AppUtils.ToBoolean. Report and INI-file calls share the same object, so it must have been
 * created before any method is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.DalteLin
{
    /// <summary>
    /// Wraps the DalteLinInfo.DalteLinForm ActiveX object. Most calls pass
    /// VersionSystem.PubMainVersion first, but SelectDir, GetDialogPath and CheckVersion do not.
    /// </summary>
    public class DalteLinInfo
    {
        private ScriptObject obj = null;

        public DalteLinInfo()
        {
            obj = (ScriptObject)HtmlPage.Window.CreateInstance("ActiveXObject", "DalteLinInfo.DalteLinForm");
        }

        public void DoDispose()
        {
            GC.SuppressFinalize(obj);
        }
		//获取DalteLin的路径地址
        public string GetDalteLinPath()
        {
      		// The directory returned by the control has the main version appended as one more path
      		// level, joined with a backslash.
      		return obj.Invoke("GetDalteLinPath").ToString()+"\\"+ VersionSystem.PubMainVersion;
      	}
      //分解串
        public TRepAnalyseInfo GetSplitString(string cfgFile, string cfgName, string ident, string tradePath, string reportInfoValue, string splitSign)
        {
            TRepAnalyseInfo ret = new TRepAnalyseInfo();
            // The fields of a new TRepAnalyseInfo are passed after the inputs, and that same
            // object is returned unchanged by this method.
            obj.Invoke("GetSplitString", VersionSystem.PubMainVersion, cfgFile, cfgName, ident, tradePath, reportInfoValue, splitSign,
                ret.rasName, ret.rasFileName, ret.rasColStart, ret.rasColEnd, ret.rasRowStart, ret.rasRowEnd, ret.rasHurdle,
                ret.rasNumberCol, ret.rasTotalStart1, ret.rasTotalEnd1, ret.rasTotalStart2, ret.rasTotalEnd2);
            return ret;
        }

        public int GetReportPageIndex(string szFileName, string szMonth)
        {
            // A reply that is not a whole number, or is too large for int, turns into 0.
            return AppUtils.ToInt32(obj.Invoke("GetReportPageIndex", VersionSystem.PubMainVersion, szFileName, szMonth));
        }

        public string GetDalteLinCellsValueByName(string szFileName, int nPage, string szName)
        {
            return obj.Invoke("GetDalteLinCellsValueByName", VersionSystem.PubMainVersion, szFileName, nPage, szName).ToString();
        }

        public string GetReportCellsValue(string szFileName, int nPage, int nCol, int nRow)
        {
            return obj.Invoke("GetReportCellsValue", VersionSystem.PubMainVersion, szFileName, nPage, nCol, nRow).ToString();
        }

        public int CheckGraspFileExists(string AFileName)
        {
            return AppUtils.ToInt32(obj.Invoke("CheckGraspFileExists", VersionSystem.PubMainVersion, AFileName));
           
        }

        public void GetDalteLinCellsName(string AFileName, string ACellName, ref int nCol, ref int nRow)
        {
            // The control replies with "col,row" text, so "3,5" sets nCol to 3 and nRow to 5. A
            // non-numeric part becomes 0. A reply with no comma has no second element.
            string val = obj.Invoke("GetDalteLinCellsName", VersionSystem.PubMainVersion, AFileName, ACellName).ToString();
            string[] vals = val.Split(',');
            nCol = AppUtils.ToInt32(vals[0]);
            nRow = AppUtils.ToInt32(vals[1]);
        }

        public void WriteIniConfig(string cfgFile, string section, string ident, string value)
        {
            obj.Invoke("WriteIniConfig", VersionSystem.PubMainVersion, cfgFile, section, ident, value);
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="cfgFile"></param>
        /// <param name="section"></param>
        /// <param name="ident"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string ReadIniConfig(string cfgFile, string section, string ident, string defaultValue)
        {
            return obj.Invoke("ReadIniConfig", VersionSystem.PubMainVersion, cfgFile, section, ident, defaultValue).ToString();
        }

        /// <summary>
        /// 打开报表组件
        /// </summary>
        /// <param name="ATradePath"></param>
        /// <param name="AReportName"></param>
        /// <param name="AServerName"></param>
        /// <param name="ARemoteServer"></param>
        /// <param name="ARemoteHost"></param>
        /// <param name="ARemotePass"></param>
        public void LoadReport(string ATradePath, string AReportName, string AServerName, string ARemoteServer, string ARemoteHost, string ARemotePass)
        {
            try
            {
                // After the caller's arguments, the current account name, database name, operator
                // id and name, and logon date from GlobalStaticParams are added. Any failure is
                // replaced by a single report-connection error through CommonFunc.ThrowErrorMsg.
                obj.Invoke("LoadReport", VersionSystem.PubMainVersion, ATradePath, AReportName, AServerName, ARemoteServer, ARemoteHost, ARemotePass, GlobalStaticParams.CurrPubAccountName, GlobalStaticParams.CurrPubDbName, GlobalStaticParams.CurrOperatorId, GlobalStaticParams.CurrOperatorName, GlobalStaticParams.CurrLogOnDate);
            }
            catch
            {
                CommonFunc.ThrowErrorMsg("打开报表程序出现错误，请检测报表连接设置是否正确。");
            }
        }

        public string SelectDirectory()
        {
            return obj.Invoke("SelectDir").ToString();
        }

        public string GetDialogPath(string filterStr)
        {
            return obj.Invoke("GetDialogPath",filterStr,"").ToString();
        }

        public bool CheckVersion(int versionNo)
        {
            // The reply goes through the string overload of ToBoolean, so only "1" or "true" in
            // any case counts as a passing check.
            return AppUtils.ToBoolean(obj.Invoke("CheckVersion", versionNo).ToString());
        }
    }
}
