/*
 * Cash and bank reconciliation page service that keeps its parent's setup and query parameters,
 * and answers each grid request with a new AccountantCheckDataSource built on the application
 * connection string.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using CommonServer.Report;

using IndustryTradeServer.GeneralManage.Report;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage {
	/// <summary>
	/// 现金银行对账
	/// </summary>
	public class AccountantCheckService : RPBaseReportService {
		protected int funNo = 1252;

		public override void Initialize() {
			base.Initialize();

		}

		protected override void SetQueryParams() {
			base.SetQueryParams();
		}

		public override BaseReportPagerSource GetGridData(HashObject queryParams) {
			return new AccountantCheckDataSource(AppUtils.ConnectionString, queryParams);
		}
	}
}
