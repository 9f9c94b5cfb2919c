/*
 * Report services for voucher selection and bank statement pages. Each service hands grid queries
 * to a serializable paging source whose DoQuery calls a ReceiveAndPayOutProc procedure and keeps
 * an optional second table as its summary. The bank statement service also sets page flags from
 * the RP state and the Type value. It checks rows by time stamp and check status before they are
 * edited or deleted.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.Report
{
    public class VchCodeSelectService : RPBaseReportService
	{
		public override void Initialize()
		{
			base.Initialize();
            // The period list is loaded at page start and passed to the client through Context.
            Context["PeriodData"] = MonthCommon.GetPeriodData(true);
		}

		protected override void SetQueryParams()
		{
			base.SetQueryParams();
		}

		public override BaseReportPagerSource GetGridData(HashObject queryParams)
		{
			return new VchCodeSelectDataSource(AppUtils.ConnectionString, queryParams);
		}

		[WebMethod]
		public string GetOtherATypeID(HashObject vchParams)
		{
			return ReceiveAndPayOutProc.P_CN_GetOtherSideSub(vchParams);
		}

		[WebMethod]
		public void CheckVoucherRight()
		{
			// Raises an error for users who lack the voucher entry function, looked up by that
			// function's name.
			CommonFunc.CheckError(!CommonFunc.CheckFunction("凭证录入", CurrentUser.GetCurrentUserId()), "你没有凭证录入模块权限，不能查看凭证。");
		}
	}

	[Serializable]
	public class VchCodeSelectDataSource : BaseReportPagerSource
	{
		public VchCodeSelectDataSource(string value, HashObject queryParams)
			: base(value, queryParams)
		{
		}

		/// <summary>
		/// The procedure may return one or two tables. The first holds the page rows, and a second
		/// one, when present, becomes doSumTable.
		/// </summary>
		protected override DataTable DoQuery(DbHelper dbHelper)
		{
			DataTable[] dts = ReceiveAndPayOutProc.P_CN_GetVoucherList(dbHelper, queryParams);
			if (dts.Length > 1)
				this.doSumTable = dts[1];
			return dts[0];
		}
	}

	public class BankDuiZhangBillService : RPBaseReportService
	{
		public override void Initialize()
		{
			base.Initialize();
			int vchType = queryParams.GetValue<int>("Type");
			int rangeType = queryParams.GetValue<int>("RangeType");
			// After RP initialisation, Type above 10 gets the opening view with editing, balance
			// and print hidden, while Type 10 and below get the live view. Before initialisation,
			// a Type under 10 raises an error.
			if (CommonFunc.CheckRPIniOver())
			{
				if (vchType > 10)
				{
					Context["Enabled"] = false;
					Context["IsVisible"] = false;
					Context["IsBalanceVisible"] = false;
					Context["PrintName"] = "出纳期初银行对账单";
					Context["IsPrintShow"] = false;
				}
				else
				{
					Context["IsVisible"] = true;//给用于出纳期初对账界面赋值
					Context["Enabled"] = true;
					Context["PrintName"] = "出纳银行对账单";
					// RangeType 2 hides the adjusted balance column, and any other value shows it.
					if (rangeType == 2)
						Context["IsBalanceVisible"] = false;//是否显示银行对账单页面上的调节余额列
					else
						Context["IsBalanceVisible"] = true;//是否显示银行对账单页面上的调节余额列
					Context["IsPrintShow"] = true;
				}
			}
			else
			{
				CommonFunc.CheckError(vchType < 10, "出纳帐还没有启用，不能使用该模块");
				Context["IsVisible"] = false;
				Context["IsBalanceVisible"] = false;//是否显示银行对账单页面上的调节余额列
				Context["Enabled"] = true;
				Context["IsPrintShow"] = false;
				Context["PrintName"] = "出纳期初银行对账单";
			}
		}


		protected override void SetQueryParams()
		{
			base.SetQueryParams();
		}

		public override BaseReportPagerSource GetGridData(HashObject queryParams)
		{
			return new BankDuiZhangBillDataSource(AppUtils.ConnectionString, queryParams);
		}

		[WebMethod]
		public IHashObject UpdateCheck(IHashObject rowData)
		{
			// The time stamp is checked first, so an outdated row is refused before its ischeck
			// value is relied on.
			CommonFunc.CheckError(!CheckTimeStamp(rowData), "该行数据已过时请刷新后继续操作。");
			int ischeck = rowData.GetValue<int>("ischeck");
			// Status 1 (matched) and status 3 (manually reconciled) cannot be edited; other values
			// pass.
			CommonFunc.CheckError(ischeck == 1, "不能修改已勾兑数据。");
			CommonFunc.CheckError(ischeck == 3, "不能修改已手工对账的数据。");

			// The procedure finds the entry by DailyAcntID, which this grid supplies from its
			// bankcheckbillid column.
			rowData["DailyAcntID"] = rowData.GetValue<int>("bankcheckbillid");

			IHashObject dailyAccount = ReceiveAndPayOutProc.P_CN_GetDailyAccount(rowData);
			// The status is checked again on the entry read back from the database, because the
			// client's copy may be older. A missing ischeck counts as 0.
			CommonFunc.CheckError(dailyAccount.GetValue<int>("ischeck", 0) == 1, "不能修改已勾兑数据。");

			return dailyAccount;
		}



		[WebMethod]
		public void DeleteCheck(IHashObject rowData)
		{
			CommonFunc.CheckError(!CheckTimeStamp(rowData), "该行数据已过时请刷新后继续操作。");
			int ischeck = rowData.GetValue<int>("ischeck");
			CommonFunc.CheckError(ischeck == 1, "不能删除已勾兑数据。");
			CommonFunc.CheckError(ischeck == 3, "不能删除已手工对账的数据。");
		}

		[WebMethod]
		public void DeleteRowData(IHashObject rowData)
		{
			// The fields below are set on the clone, while bankcheckbillid is still read from the
			// original rowData.
			IHashObject row = rowData.Clone();
			this.DeleteCheck(row);

			// Opening rows carry the text label in the grid, and the procedure is given period 0
			// for them instead.
			if (row.GetValue<string>("period") == "期初") 
				row["period"] = 0;

			// The fixed Type and UpdateType values are what this delete path passes to
			// P_CN_ModifyDailyAccount. Its negative return codes are translated into messages
			// below.
			row["Type"] = 2;
			row["UpdateType"] = 2;
			row["DailyAcntID"] = rowData.GetValue<string>("bankcheckbillid");
			int returnValue = ReceiveAndPayOutProc.P_CN_ModifyDailyAccount(row);
			// -106 means already matched and -107 already closed. -101 and -102 mean the subject
			// was deleted or reclassified by another user, and -103 and -104 mean the same for the
			// employee. Any other code passes without error.
			CommonFunc.CheckError(returnValue == -106, "不能删除已勾兑数据。");
			CommonFunc.CheckError(returnValue == -107, "该行数据已经轧账，不能删除。");
			CommonFunc.CheckError(returnValue == -101, string.Format("科目{0}已被其他用户删除。", row.GetValue<string>("afullname")));
			CommonFunc.CheckError(returnValue == -102, string.Format("科目{0}已被其他用户分类。", row.GetValue<string>("afullname")));
			CommonFunc.CheckError(returnValue == -103, string.Format("职员{0}已被其他用户删除。", row.GetValue<string>("efullname")));
			CommonFunc.CheckError(returnValue == -104, string.Format("职员{0}已被其他用户分类。", row.GetValue<string>("efullname")));
		}

		[WebMethod]
		public double GetRPBalance(HashObject param)
		{
			IHashObject balanceParams = new HashObject();
			balanceParams["Type"] = param.GetValue<int>("Type");
			balanceParams["ATypeID"] = param.GetValue<string>("SubjectID");
			// The balance is taken at the day before StartDate, giving the balance at the start of
			// the range. A start on the first of a month asks for the last day of the previous
			// month.
			balanceParams["EndDate"] = param.GetValue<DateTime>("StartDate").AddDays(-1).ToString("yyyy-MM-dd");
			IHashObject returnValue = new HashObject();
			returnValue = ReceiveAndPayOutProc.P_CN_GetRPBalance((HashObject)balanceParams);
			return returnValue.GetValue<double>("@Balance");
		}

		[WebMethod]
		public string MonthCheck()
		{
			// Returns the raw RPOpenMonth setting, where "0" means no month is chosen, as
			// UnlockRPService.MonthCheck also reads it.
			string value = ReceiveAndPayOutProc.P_Gbl_GetSysValueCW("RPOpenMonth").GetValue<string>("@prm_Return");
			return value;
		}
	}
	[Serializable]
	public class BankDuiZhangBillDataSource : BaseReportPagerSource
	{
		public BankDuiZhangBillDataSource(string value, HashObject queryParams)
			: base(value, queryParams)
		{
		}

		/// <summary>
		/// Uses the same split as the voucher source: the first table holds the page rows, and an
		/// optional second table becomes the summary.
		/// </summary>
		protected override DataTable DoQuery(DbHelper dbHelper)
		{
			DataTable[] dt = ReceiveAndPayOutProc.P_Xiwa_DailyAccountList(dbHelper, queryParams);
			if (dt.Length > 1)
				this.doSumTable = dt[1];
			return dt[0];
		}
	}
}
