/*
 * Serves the employee performance statistics report. Initialize publishes a caption, the query
 * parameters and a search-mode flag to the page context, and SetQueryParams copies the same flag
 * into PageParams as 1 or 0. Both read the client configuration item EmployeeYJSearchMode, which
 * SetConfig lets the client overwrite. The two grid sources run
 * OperationReportProc.P_Bs_XIWA_EmployeeYJ with PageParams. The client-paged source also keeps the
 * second result table and fills footer values from it, while the server-paged source only names
 * the footer columns.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Common = ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 本类主要用于处理职员业绩统计 
    /// </summary>
    public class EmployeeHarvestService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            this.Context["EmployeeHarvestCaption"] = "职员业绩统计表";
            this.Context["queryParams"] = this.queryParams;
            // The flag is true only when the stored value is exactly "T"; any other value,
            // including "t" or an empty setting, gives false.
            this.Context["SearchMode"] = ConfigCommon.GetConfig("EmployeeYJSearchMode", "", "CLIENT", "ClientConfig").Equals("T");
        }
        protected override void SetQueryParams()
        {
            // Written before base.SetQueryParams runs, so anything the base reads from PageParams
            // already holds the mode: "T" gives 1, every other value 0.
            this.PageParams["SearchMode"] = ConfigCommon.GetConfig("EmployeeYJSearchMode", "", "CLIENT", "ClientConfig").Equals("T") ? 1 : 0;

            base.SetQueryParams();
        }

        /// <summary>
        /// 取得表格数据,并赋值给DataSource
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Passes PageParams rather than the queryParams argument, so the SearchMode entry
            // written in SetQueryParams goes with the request.
            return new EmployeeHarvestSource(Common.AppUtils.ConnectionString, (HashObject)this.PageParams);
        }

        /// <summary>
        /// 基于服务器分页,得到数据集
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EmployeeHarvestSourceOther(Common.AppUtils.ConnectionString, (HashObject)this.PageParams);
        }

        /// <summary>
        /// 供客户端在本模块改变查询模式以后改变配置库,使服务器也可以取到值
        /// </summary>
        /// <param name="AConfigItem">配置库中的字段</param>
        [NeedSyncProxy, WebMethod]
        public void SetConfig(string AConfigItem, string AConfigValue)
        {
            // Only this configuration item may be written, matched without regard to case;
            // "employeeyjsearchmode" is accepted, while any other name returns without touching
            // the configuration.
            if (!string.Equals(AConfigItem, "EmployeeYJSearchMode", StringComparison.OrdinalIgnoreCase))
                return;

            // The value is stored as given; only an exact "T" turns the search mode on when
            // Initialize or SetQueryParams read it back.
            ConfigCommon.SetConfig("EmployeeYJSearchMode", AConfigValue, "CLIENT", "ClientConfig");
        }
    }

    /// <summary>
    /// 本类主要用于处理本系统职员解绩统计表的数据
    /// </summary> 
    [Serializable]//这个一定要加
    public class EmployeeHarvestSource : BaseReportPagerSource
    {
        public EmployeeHarvestSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.P_Bs_XIWA_EmployeeYJ(dbHelper, (HashObject)this.queryParams);

            // With a single result table doSumTable is not set here, and the footer gets no totals
            // from the procedure.
            if (dt.Length > 1)
                this.doSumTable = dt[1]; // 汇总数据表有数据表示需要显示表格的合计行

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();

            items.Add("saletotal", sumData["saletotal"]);
            items.Add("tototal", sumData["tototal"]);
            items.Add("total1", sumData["total1"]);
            items.Add("gathertotal", sumData["gathertotal"]);
            items.Add("erasetotal", sumData["erasetotal"]);
            items.Add("total2", sumData["total2"]);
            items.Add("rate", sumData["rate"]);
        }
        #endregion
    }

    /// <summary>
    /// 本类主要用于处理本系统职员解绩统计表的数据  (服务器分页)
    /// </summary> 
    [Serializable]//这个一定要加
    public class EmployeeHarvestSourceOther : BaseReportPagerSourceOther
    {
        public EmployeeHarvestSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.P_Bs_XIWA_EmployeeYJ(dbHelper, (HashObject)this.queryParams);

            return dt[0];
        }

        #region IXWDataSource 成员
        /// <summary>
        /// Server-paged footers are registered by column name only; no values are read here.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("saletotal");
            items.Add("tototal");
            items.Add("total1");
            items.Add("gathertotal");
            items.Add("erasetotal");
            items.Add("total2");
            items.Add("rate");
        }
        #endregion
    }
}
