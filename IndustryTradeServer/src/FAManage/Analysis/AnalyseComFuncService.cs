/*
 * Exposes one web method for the analysis workbench that returns the system setting stored under
 * "TradeAtype", trimmed of surrounding whitespace.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using IndustryTradeServer.FAManage.DAL.Report;
using IndustryTradeServer.FAManage.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.FAManage.Analysis
{
    /// <summary>
    /// 分析工作台常用功能中心服务器端文件
    /// </summary>
    public class AnalyseComFuncService : PageService
    {
        [WebMethod]
        [NeedSyncProxy]
        public string GetSysValue()
        {
            return CommonFunc.GetSysValue("TradeAtype").Trim();
        }
    }
}
