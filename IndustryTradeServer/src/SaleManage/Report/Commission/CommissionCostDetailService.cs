/*
 * Serves the commission cost detail sub-report. Initialize masks the cost columns unless the cost
 * view check passes. SetQueryParams adds cMode "C" on top of the parent's parameters. The two grid
 * methods build either a client-paged or a server-paged source over the same procedure, and only
 * the client-paged one keeps the second result table as totals.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web;
using CommonServer.Report;
using System.Data.SqlClient;

namespace IndustryTradeServer.SaleManage.Report.Commission
{
    /// <summary>
    /// 佣金成本明细子报表
    /// </summary>
    public class CommissionCostDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            //成本信息配置权限
            bool viewCost = CommonFunc.CheckViewCost(1695);
            // When cost viewing is not allowed, each of the six cost price and cost total entries
            // gets "***" in the context; when it is allowed, each gets an empty string.
            Context["costprice1"] = viewCost ? "" : "***";
            Context["costtotal1"] = viewCost ? "" : "***";
            Context["costprice2"] = viewCost ? "" : "***";
            Context["costtotal2"] = viewCost ? "" : "***";
            Context["allcostprice"] = viewCost ? "" : "***";
            Context["allcosttotal"] = viewCost ? "" : "***";
        }

        protected override void SetQueryParams()
        {
            //调用父类方法设置查询参数
            base.SetQueryParams();
            // Set after base.SetQueryParams so that "C" overrides any cMode value the parent
            // already put into queryParams.
            queryParams["cMode"] = "C";
        }

        public override BaseReportPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new CommissionCostDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(Galbenia.Web.Script.HashObject queryParams)
        {
            return new CommissionCostDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable()]
    public class CommissionCostDetailDataSource : BaseReportPagerSource
    {
        public CommissionCostDetailDataSource(string value, HashObject qureyParams)
            : base(value, qureyParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            //returns数据集1表明细数据，数据集2合计
            DataTable[] result = OperationReportProc.P_XIWA_DaiXiaoPtypeDetail(dbHelper, queryParams);
            // The procedure returns detail rows first and totals second. When only one table comes
            // back, doSumTable is left unchanged and the detail rows are still returned.
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];
        }

    }


    [Serializable()]
    public class CommissionCostDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public CommissionCostDetailDataSourceOther(string value, HashObject qureyParams)
            : base(value, qureyParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            //returns数据集1表明细数据，数据集2合计
            DataTable[] result = OperationReportProc.P_XIWA_DaiXiaoPtypeDetail(dbHelper, queryParams);
            // The server-paged path uses only the detail table, and any totals table the procedure
            // returns is dropped here.
            return result[0];
        }
    }
}
