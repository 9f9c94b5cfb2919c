/*
 * Page service for the stock-distribution report. Initialize sets function number 1059 and sets
 * Context flags from the cost mode and from the groups checkk finds. SetQueryParams defaults the
 * goods type, and GetGridData or GetGridDataByServerPager hands the parameters to the matching
 * data source. The remaining web methods let the page fetch groups, count the current user's
 * entries for a group, and check permissions and footer settings.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 分仓库存分布statement
    /// </summary>
    public class StockDistributingService : GatherReportParentService
    {
        #region 窗口初始化时相应的事件
        public override void Initialize()
        {            
            // functionno is set before base.Initialize so that the base initialization runs with
            // 1059.
            this.functionno = 1059;
            base.Initialize();
            base.Context["show1"] = true;
            base.Context["Date1"] = CommonFunc.CurrJxcPeriodToStartDate().ToString();
            // Under the Lot cost mode, show1 and show5 are false. show4 is false when checkk finds
            // no groups, and show needs both a non-Lot mode and at least one group.
            if (GetSysCostMode() == SystemCostMode.Lot)
                base.Context["show1"] = false;
            base.Context["show4"] = true;
            if (checkk().Rows.Count == 0)
                base.Context["show4"] = false;
            base.Context["show"] = GetSysCostMode() != SystemCostMode.Lot && checkk().Rows.Count != 0;
            base.Context["show5"] = GetSysCostMode() != SystemCostMode.Lot;            
        }
        #endregion

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockDistributingDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockDistributingDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // An empty or missing PTypeId becomes "00000", and QueryAll is true only for that
            // value: a blank PTypeId gives true, "00012" gives false.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId")))
                queryParams["PTypeId"] = "00000";
            queryParams["QueryAll"] = queryParams.GetValue<string>("PTypeId").Equals("00000");            
        }

        [WebMethod]
        public DataTable GetGroups(int groupId)
        {
            object[] paramts = new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1059 };
            return OperationReportProc.P_Jxc_GroupStokName(paramts);
        }

        /// <summary>
        /// Same query as GetGroups; the only difference is the NeedSyncProxy attribute.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetGroups1(int groupId)
        {
            object[] paramts = new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1059 };
            return OperationReportProc.P_Jxc_GroupStokName(paramts);            
        }

        [WebMethod, NeedSyncProxy]
        public int CheckCKgroup(int Groupid)
        {
            // Returns how many T_Jxc_GroupDetail rows link the group to the current user; 0 means
            // none.
            string sql = "Select Count(*) from T_Jxc_GroupDetail where GroupID = @GroupID and etypeid = @EtypeId";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@GroupID", Groupid);
                db.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                return db.ExecuteIntSQL(sql);
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckPurview(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

        /// <summary>
        /// 取得系统的成本模式
        /// </summary>
        /// <returns>返回系统成本模式</returns>
        private SystemCostMode GetSysCostMode()
        {
            // Reads the Cost entry of queryParams; Initialize and the data sources compare it
            // against SystemCostMode.Lot.
            return queryParams.GetValue<SystemCostMode>("Cost");
        }

        #region 取得显示格式控制
        [NeedSyncProxy, WebMethod]
        public bool ShowQtyFooter()
        {
            return CommonFunc.IsShowQtyFooter();
        }
        #endregion

        #region 取得报表的打印Statement的权限
        [NeedSyncProxy, WebMethod]
        public bool CheckPreview(int functionno, int detailno)
        {
            return CommonFunc.GetDetailLimit(functionno, detailno);
        }
        #endregion

        [NeedSyncProxy, WebMethod]
        public DataTable checkk()
        {
            // Calls StockDistributingMyQueryService.GetGroups with fixed arguments; Initialize
            // only checks whether any rows come back.
            StockDistributingMyQueryService stokdistrQryService=new StockDistributingMyQueryService();
            return stokdistrQryService.GetGroups("N","G","","",0);
        }

        [WebMethod]
        public bool ShowExpan(int groupId)
        {
            // True when P_Jxc_GroupStokName returns at least one row for this group, the current
            // user and function number 1059.
            object[] paramts = new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1059 };
            return OperationReportProc.P_Jxc_GroupStokName(paramts).Rows.Count>0;
        }
    }
}
