/*
 * Data source for a sales cost detail report: it runs the cost list procedure on the given
 * connection, returns the first result table as rows, and names the footer columns to total.
 */
using System.Data;
using ServerCommonLibrary.Proc;

using Galbenia.Web.Script;
using CommonServer.Report;

namespace IndustryTradeServer.SaleManage.Report
{
    [System.Serializable]
    public class PSaleCostDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public PSaleCostDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.P_Xiwa_QryCostListDetail(dbHelper, (HashObject)queryParams);
            return dt[0];
        }

				public override void AddSummaryItems( SummaryItemCollection items )
				{
					// The qty footer depends on the qty footer setting; the discount, cost and
					// profit totals are always listed.
					if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
					items.Add("qty");
					items.Add("discounttotal");
					items.Add("costtotal");/* //成本合计 */
					items.Add("profittotal");/* //毛利合计 */
				}
    }
}
