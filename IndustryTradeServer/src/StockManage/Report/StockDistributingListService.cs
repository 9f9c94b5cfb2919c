/*
 * Serves the stock distribution report page under function number 1059. Initialize sets page flags
 * from the cost mode in the query parameters. The two GetGridData overrides return the
 * client-paged or the server-paged data source. GetGroups, GetGroups1 and ShowExpan all call
 * P_Jxc_GroupStokName with the same four arguments, and ShowExpan only reports whether rows came
 * back. The remaining web methods pass through to permission and footer checks.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 库存分布表
    /// </summary>
    public class StockDistributingListService : GatherReportParentService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize, so any use of functionno during base initialization
            // sees 1059.
            functionno = 1059;
            base.Initialize();
            Context["show"] = false;
            Context["Date1"] = CommonFunc.CurrJxcPeriodToStartDate().ToString();
            // show is true for any cost mode other than actual cost, and show1 is false only for
            // actual cost, so the two flags always end up with the same value.
            if (GetSysCostMode() != SystemCostMode.实际成本)
            {
                Context["show"] = true;
            }
            Context["show1"] = true;
            if (GetSysCostMode() == SystemCostMode.实际成本)
            {
                Context["show1"] = false;
            }
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockDistributingListDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockDistributingListDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        public DataTable GetGroups(int groupId)
        {
            // The arguments, in order, are the group id, an empty string, the current user id and
            // the fixed function number 1059.
            Object[] paras = new object[4];
            int i = 0;
            paras[i++] = groupId;
            paras[i++] = "";
            paras[i++] = CurrentUser.GetCurrentUserId();
            paras[i++] = 1059;
            return OperationReportProc.P_Jxc_GroupStokName(paras);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetGroups1(int groupId)
        {
            Object[] paras = new object[4];
            int i = 0;
            paras[i++] = groupId;
            paras[i++] = "";
            paras[i++] = CurrentUser.GetCurrentUserId();
            paras[i++] = 1059;
            return OperationReportProc.P_Jxc_GroupStokName(paras);
        }

        /// <summary>
        /// 取得系统的成本
        /// </summary>
        private SystemCostMode GetSysCostMode()
        {
            // Reads the "Cost" entry of queryParams, so those parameters must already be filled
            // when Initialize calls it after base.Initialize.
            return queryParams.GetValue<SystemCostMode>("Cost");
        }
        //判断当前用户是否有特殊权限
        [WebMethod, NeedSyncProxy]
        public bool CheckPurview(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }
        [NeedSyncProxy, WebMethod]

        public bool ShowQtyFooter()
        {
            return CommonFunc.IsShowQtyFooter();
        }

        [NeedSyncProxy, WebMethod]
        public DataTable checkk()
        {
            StockDistributingMyQueryService s = new StockDistributingMyQueryService();
            return s.GetGroups("N", "G", "", "", 0);
        }

        [WebMethod]
        public bool ShowExpan(int groupId)
        {
            Object[] paras = new object[4];
            int i = 0;
            paras[i++] = groupId;
            paras[i++] = "";
            paras[i++] = CurrentUser.GetCurrentUserId();
            paras[i++] = 1059;
            return OperationReportProc.P_Jxc_GroupStokName(paras).Rows.Count > 0;
        }
    }
}
