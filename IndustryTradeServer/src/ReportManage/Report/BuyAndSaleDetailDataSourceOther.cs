/*
 * Supplies the other-detail data for the purchase and sales detail report. DoExQuery returns the
 * first table from OperationReportProc.P_Xiwa_AllDetail. AddSummaryItems always adds the discount
 * and tax totals, and adds the quantity columns when the footer setting allows.
 */
using System.Data;

using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using CommonServer.Report;

using ServerCommonLibrary.Common;

namespace IndustryTradeServer.ReportManage.Report {
	/// <summary>
	/// 采购销售明细表其它数据源
	/// </summary>
	[System.Serializable()]
	public class BuyAndSaleDetailDataSourceOther : BaseReportPagerSourceOther {
		private bool ShowQtyFooter;

		public BuyAndSaleDetailDataSourceOther(string value, HashObject queryParams)
			: base(value, queryParams) {
			// The quantity-footer setting is read once, when the source is constructed.
			this.ShowQtyFooter = CommonFunc.IsShowQtyFooter();

			this.queryParams = queryParams;
		}

		protected override DataTable DoExQuery(DbHelper dbHelper) {
			DataTable[] dtArray = ServerCommonLibrary.Proc.OperationReportProc.P_Xiwa_AllDetail(dbHelper, (HashObject)queryParams);

			// Only the first result table is used.
			DataTable dt = dtArray[0];

			return dt;
		}

		public override void AddSummaryItems(SummaryItemCollection items) {
			// qty and qtyother are summed only when ShowQtyFooter is true.
			if (this.ShowQtyFooter == true) {
				items.Add("qty");
				items.Add("qtyother");
			}
			items.Add("discounttotal");

			items.Add("tax_total");
		}
	}
}
