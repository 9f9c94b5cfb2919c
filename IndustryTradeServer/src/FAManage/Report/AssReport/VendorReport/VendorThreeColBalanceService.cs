/*
 * Serves the vendor three-column ledger report: before the base query runs, it copies the
 * is_Xtypeid parameter into is_BtypeId, and GetDataSource passes the parameter object to
 * AssReportDAL.ReportSupplierThreeColumnAccount.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using IndustryTradeServer.FAManage.DAL.Report;

using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport {
	/// <summary>
	/// 供应商三栏账
	/// </summary>
	public class VendorThreeColBalanceService : AssReportParentService {
		public override void Initialize() {
			base.Initialize();
		}

		protected override void SetQueryParams() {
			base.SetQueryParams();
			// The ledger query reads the vendor from is_BtypeId, so the selected id is copied
			// there after the base parameters are set.
			PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
		}

		[WebMethod()]
		[NeedSyncProxy()]
		public override DataTable GetDataSource(IHashObject param) {
			return AssReportDAL.ReportSupplierThreeColumnAccount(param);
		}
	}
}
