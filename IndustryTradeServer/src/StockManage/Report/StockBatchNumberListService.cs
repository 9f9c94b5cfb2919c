/*
 * Backs a detail report from p_XIWA_BatchGoodsDetail. Initialize sets function number 1953 before
 * the base setup. It then clears queryFields in queryParams and puts a fixed title into Context.
 * Both data sources return only the first result table and define no summary items of their own. A
 * web method reports the cost mode of a single product id.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class StockBatchNumberListService : DetailReportParentService
    {
        public override void Initialize()
        {
            functionno = 1953;
            base.Initialize();
            IHashObject iho = queryParams;
            // Runs after base.Initialize, so the null replaces whatever value the base setup
            // placed under queryFields.
            queryParams["queryFields"] = null;
            Context["Title"] = "存货批号明细表";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockBatchNumberListDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBatchNumberListDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod, NeedSyncProxy]
        public string GetPtypeCostMode(string ptypeid)
        {
            // Looks up base info of kind "P" for this id. Returns its costmode as text, or an
            // empty string when the key is absent.
            IHashObject p = CommonFunc.GetBaseInfo("P", ptypeid);
            return p.ContainsKey("costmode") ? p["costmode"].ToString() : "";
        }
    }

    [Serializable]
    public class StockBatchNumberListDataSource : BaseReportPagerSource
    {
        public StockBatchNumberListDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // No second table is read, so this source never sets doSumTable.
            DataTable[] ret = OperationReportProc.p_XIWA_BatchGoodsDetail(dbHelper, queryParams);
            return ret[0];
        }
    }

    [Serializable]
    public class StockBatchNumberListDataSourceOther : BaseReportPagerSourceOther
    {
        public StockBatchNumberListDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same procedure and the same first-table rule as the client-paged source.
            DataTable[] ret = OperationReportProc.p_XIWA_BatchGoodsDetail(dbHelper, queryParams);
            return ret[0];
        }
    }
}
