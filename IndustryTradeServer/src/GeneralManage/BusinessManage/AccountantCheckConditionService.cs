/*
 * Supplies the defaults for the reconciliation query page. GetInfo first loads the current start
 * and end dates into two fields, then converts each date into its period with the same stored
 * procedure. It returns the dates, both periods, the current period and a fixed InState value.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage {
	///AccountantCheckConditionService
	/// <summary>
	/// 对账查询条件页面服务类
	/// </summary>
	public class AccountantCheckConditionService : PageService {
		/// <summary>
		/// These fields are set by GetCurrData and read by GetPeriodData, so GetCurrData must run
		/// first.
		/// </summary>
		protected string beginDate;
		protected string endDate;

		public override void Initialize() {
			base.Initialize();

		}

		/// <summary>
		/// 取现行的起止日期
		/// </summary>
		protected void GetCurrData() {
			// Condition 1 asks P_Gbl_GetPeriodOrDate for the current date range, which comes back
			// in the @szBeginDate and @szEndDate outputs.
			int condition = 1;
			string paramBeginDate = string.Empty;
			IHashObject hash = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(condition, paramBeginDate);
			beginDate = hash.GetValue<string>("@szBeginDate");
			endDate = hash.GetValue<string>("@szEndDate");
		}

		/// <summary>
		/// 获取两个日期对应的期间
		/// </summary>
		protected IHashObject GetPeriodData() {
			// Condition 2 converts the date passed in into its period, which comes back in
			// @lPeriod. The procedure is called once for each of the two dates.
			int condition = 2;
			string paramBeginDate = string.Empty;
			// 计算起始日期期间
			IHashObject hash = new HashObject();
			paramBeginDate = beginDate;
			IHashObject ret = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(condition, paramBeginDate);
			hash["beginPeriod"] = ret.GetValue<int>("@lPeriod");

			// 计算终止日期期间
			paramBeginDate = endDate;
			ret = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(condition, paramBeginDate);
			hash["endPeriod"] = ret.GetValue<int>("@lPeriod");
			return hash;
		}

		[WebMethod()]
		public IHashObject GetInfo() {
			IHashObject hash = new HashObject();

			// This call fills beginDate and endDate. GetPeriodData reads them on the next line.
			GetCurrData();
			IHashObject period = GetPeriodData();
			hash["StartDate"] = beginDate;
			hash["EndDate"] = endDate;
			hash["beginperiod"] = period.GetValue<int>("beginPeriod");
			hash["endperiod"] = period.GetValue<int>("endPeriod");

			hash["Period"] = CommonFunc.GetPeriod();
			hash["InState"] = "2";

			return hash;
		}
	}
}
