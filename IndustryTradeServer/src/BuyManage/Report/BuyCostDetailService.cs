/*
 * Serves the purchase cost detail report. The service returns one of two data-source objects, each
 * built from the connection string and the query parameters: BuyCostDetailDataSource for the
 * client-paged grid and BuyCostDetailDataSourceOther for server paging. The client-paged source
 * runs P_Xiwa_JHCostDetail. It uses the first result table as grid rows and keeps a second table,
 * when one comes back, as the sum table that fills the footer totals.
 */
#region

using System;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

#endregion

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购成本明细表
    /// </summary>
    public class BuyCostDetailService : DetailReportParentService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyCostDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyCostDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
    [Serializable]
    public class BuyCostDetailDataSource : BaseReportPagerSource
    {
        public BuyCostDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {            
            // The procedure wrapper returns an array of tables, and index 0 always holds the grid
            // rows.
            DataTable[] result = OperationReportProc.P_Xiwa_JHCostDetail(dbHelper, (HashObject)queryParams);
            // A second table is kept in doSumTable only when the procedure returns one. With a
            // single table, doSumTable keeps whatever value it already had.
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];

        }

        /// <summary>
        /// Builds the footer from the sum data. The quantity total appears only when
        /// CommonFunc.IsShowQtyFooter allows it, and the cost and amount totals below are always
        /// added.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject obj = base.GetSumData();
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty", obj["qty"]);
            items.Add("costtotal", obj["costtotal"]);
            items.Add("total1", obj["total1"]);
            items.Add("total2", obj["total2"]);
            items.Add("total3", obj["total3"]);
            items.Add("total4", obj["total4"]);
            items.Add("total", obj["total"]);
        }
    }
}
