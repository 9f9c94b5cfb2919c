/*
 * Backs the cash and bank opening-period page. Initialize loads the RPOpenMonth system value into
 * queryParams first, because the grid query then reads it. It also puts the opening period, the
 * period list, the balance grid and an Enabled flag into Context. The web methods save the opening
 * period, check for existing bills before or after a start date, and convert a period into its
 * start date.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage {
	public class CashPeriodSetService : PageService {
		/// <summary>
		/// Filled by SetQueryParams and passed to GetGridData during Initialize.
		/// </summary>
		protected IHashObject queryParams = new HashObject();

		public override void Initialize() {
			base.Initialize();
			SetQueryParams();
			Context["period"] = GetRPIniDate();
			Context["PeriodData"] = MonthCommon.GetPeriodData(true);
			Context["dataSource"] = GetGridData((queryParams as HashObject));
			// The page is disabled once CommonFunc.CheckRPIniOver reports true.
			if (CommonFunc.CheckRPIniOver())
				Context["Enabled"] = false;
			else
				Context["Enabled"] = true;
		}

		protected void SetQueryParams() {
			queryParams["Period"] = CommonFunc.GetSysValue("RPOpenMonth");
		}

		[WebMethod()]
		public void SavePeriod(int period) {
			using (DbHelper db = AppUtils.CreateDBHelper()) {
				// The period is formatted straight into the exec statement for
				// p_gbl_SetSysValueCW.
				db.ExecuteNonQuerySQL(string.Format("exec p_gbl_SetSysValueCW 'RPOpenMonth', {0}", period));
			}
		}

		[WebMethod()]
		public int GetIniMonth() {
			// Returns CommonFunc.GetPeriod().
			int iCurrentYear = CommonFunc.GetPeriod();
			return iCurrentYear;
		}

		[WebMethod(), NeedSyncProxy()]
		public int GetOpenPeriod() {
			return CommonFunc.GetOpenPeriod();
		}

		[WebMethod(), NeedSyncProxy()]
		public DataTable GetGridData(HashObject queryParams) {
			DataTable rtn = ReceiveAndPayOutProc.P_CN_GetCashBankBalance(queryParams);
			return rtn;
		}

		protected int GetRPIniDate() {
			IHashObject hash = ReceiveAndPayOutProc.P_Gbl_GetSysValue("RPOpenMonth");
			int nPeriod = hash.GetValue<int>("@szReturn");
			// An unset RPOpenMonth reads as 0, which falls back to CommonFunc.GetPeriod().
			if (nPeriod == 0)
				return CommonFunc.GetPeriod();
			else
				return nPeriod;
		}

		[WebMethod(), NeedSyncProxy()]
		public bool IsExistsIniBills(string startDate) {
			using (DbHelper db = AppUtils.CreateDBHelper()) {
				// Returns true if either the bank check bills or the bank daily accounts have a
				// period-0 row dated on or after @Date.
				string sql = @"IF EXISTS(SELECT 1 FROM dbo.T_CN_BankCheckBill WHERE Period = 0 AND KeepAcntDate >= @Date) OR 
                                 EXISTS(SELECT 1 FROM dbo.T_CN_BankDailyAccount WHERE Period = 0 AND KeepAcntDate >= @Date) 
                               SELECT 1 ELSE SELECT 0";
				db.AddParameter("@Date", startDate);
				return (int)db.ExecuteScalerSQL(sql) == 1;
			}
		}


		[WebMethod()]
		[NeedSyncProxy()]
		public bool IsExistsBills(string startDate) {
			using (DbHelper db = AppUtils.CreateDBHelper()) {
				// Returns true if any of the three tables has a row with a non-zero period dated
				// before @Date.
				string sql = @"IF EXISTS(SELECT 1 FROM dbo.T_CN_BankCheckBill WHERE KeepAcntDate < @Date AND Period <> 0) OR 
                                 EXISTS(SELECT 1 FROM dbo.T_CN_BankDailyAccount WHERE KeepAcntDate < @Date AND Period <> 0) OR
                                 EXISTS(SELECT 1 FROM dbo.T_CN_CashDailyAccount WHERE KeepAcntDate < @Date AND Period <> 0) 
                               SELECT 1 ELSE SELECT 0";
				db.AddParameter("@Date", startDate);
				return (int)db.ExecuteScalerSQL(sql) == 1;
			}
		}

		[NeedSyncProxy()]
		[WebMethod()]
		public string PeriodToStartDate(int period) {
			return CommonFunc.GetPeriodToStartDate(period);
		}
	}
}
