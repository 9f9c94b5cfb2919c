/*
 * Prepares the settings page for one of two sales-quantity statistics. lMode "C" selects the
 * FULLSALE system values with a greater-or-equal label; any other mode selects the UNSALE values
 * with a less-or-equal label. Initialize places the chosen name, percent and quantity values in
 * Context, and SaveData passes the edited values to P_Gbl_SetSysValue and returns its result.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using CommonServer;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    public class GatherSetService : PageService
    {
        public override void Initialize()
        {            
            base.Initialize();
            string sysnameValue="";
            string sysPercentValue = "";
            string sysCountValue = "";
            if (PageParams.GetValue<string>("lMode").Equals("C"))
            {
                Context["Label"] = "按销售数量统计(大于等于)";
                sysnameValue = "FULLSALENAME";
                sysPercentValue = "FULLSALEPERCENT";
                sysCountValue = "FULLSALEQTY";                
            }                
            else
            {
                Context["Label"] = "按销售数量统计(小于等于)";
                sysnameValue = "UNSALENAME";
                sysPercentValue = "UNSALEPERCENT";
                sysCountValue = "UNSALEQTY"; 
            }
            Context["Name"] = CommonFunc.GetSysValue(sysnameValue);
            Context["Percent"] = CommonFunc.GetSysValue(sysPercentValue);     
            Context["Qty"] = CommonFunc.GetSysValue(sysCountValue);     
            
            
        }

        [WebMethod]
        public int SaveData(string condition, string obj)
        {
            return OperationReportProc.P_Gbl_SetSysValue(condition,obj);
        }
    }
}
