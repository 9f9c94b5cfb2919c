/*
 * Serves the client commission detail report. Initialize masks six price and tax-total context
 * entries with "***" unless CommonFunc.CheckViewCost(1691) is true, and SetQueryParams forces
 * cMode to "S". The two grid methods pass the query parameters to a client-paged or a server-paged
 * source. Both sources call P_XIWA_DaiXiaoBtypeDetail and show its first result table, and only
 * the client-paged one keeps a second table as totals.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;

using Galbenia.Web.Script;

using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data.SqlClient;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.Report.Commission
{
    public class ClientCommissionDetailService : DetailReportParentService
    {

        public override void Initialize()
        {
            base.Initialize();
            bool isShowCost = CommonFunc.CheckViewCost(1691);
            // An empty string is stored when the check passes and "***" when it fails, one entry
            // per price or tax column.
            this.Context["price1"] = isShowCost ? "" : "***";
            this.Context["tax_total1"] = isShowCost ? "" : "***";
            this.Context["price2"] = isShowCost ? "" : "***";
            this.Context["tax_total2"] = isShowCost ? "" : "***";
            this.Context["allprice"] = isShowCost ? "" : "***";
            this.Context["alltax_total"] = isShowCost ? "" : "***";
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // Set after base.SetQueryParams, so it overrides any cMode the base assigned.
            queryParams["cMode"] = "S";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ClientCommissionDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ClientCommissionDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class ClientCommissionDetailDataSource : BaseReportPagerSource
    {
        public ClientCommissionDetailDataSource(string value, HashObject qureyParams) :
            base(value, qureyParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_DaiXiaoBtypeDetail(dbHelper, this.queryParams);
            // A second result table, when present, becomes doSumTable; the first is always the
            // grid rows.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
    }

    [Serializable]
    public class ClientCommissionDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public ClientCommissionDetailDataSourceOther(string value, HashObject qureyParams) :
            base(value, qureyParams)
        {
            
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_DaiXiaoBtypeDetail(dbHelper, (HashObject)this.queryParams);
            return tables[0];
        }
    }
}
