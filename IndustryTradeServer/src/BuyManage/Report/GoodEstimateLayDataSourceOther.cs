/*
 * Supplies rows and footer totals for a paged report: DoExQuery runs
 * OperationReportProc.P_Xiwa_GoodsEtimatelay with the query parameters the constructor keeps and
 * returns its first table, and AddSummaryItems names the columns to total.
 */
using System;
using Galbenia.Web;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购汇总
    /// </summary>
    [Serializable]
    public class GoodEstimateLayDataSourceOther : BaseReportPagerSourceOther
    {
        /// <param name="value"></param>
        /// <param name="queryParams"></param>
        public GoodEstimateLayDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Kept on the instance because DoExQuery reads this.queryParams when the query runs.
            this.queryParams = queryParams;
        }

        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_Xiwa_GoodsEtimatelay(dbHelper, this.queryParams);

            // Only the first table is used; any further tables are ignored.
            return tables[0];
        }

        /// <param name="items"></param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The three quantity columns are totalled only when CommonFunc.IsShowQtyFooter is
            // true; the amount and freedom14 to freedom16 columns always are.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1");
                items.Add("qty");
                items.Add("qtyback");
            }
            items.Add("total");
            items.Add("discounttotal");
            items.Add("redtotal");
            items.Add("totalback");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
