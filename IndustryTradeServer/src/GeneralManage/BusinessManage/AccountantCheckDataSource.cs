/*
 * Builds the paged data for the reconciliation report. DoQuery runs P_Xiwa_GetRPCheck, records the
 * total row count and the optional summary table, then adds running balances to the detail rows.
 * It gets the receipt/payment balance from P_CN_GetRPBalance and the ledger balance from
 * P_CW_GetCurrentTotalNew, both as of EndDate. It then walks the rows backwards, rolling both
 * balances back row by row.
 */
using System;
using System.Data;

using Galbenia.Web.Script;

using CommonServer.Report;

using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage {
	/// <summary>
	/// 对账查询数据源
	/// </summary>
	[Serializable()]
	public class AccountantCheckDataSource : BaseReportPagerSource {
		public AccountantCheckDataSource(string value, HashObject queryParams)
			: base(value, queryParams) {
			this.queryParams = queryParams;
		}

		protected override DataTable DoQuery(DbHelper dbHelper) {
			DataTable[] dtArray = ReceiveAndPayOutProc.P_Xiwa_GetRPCheck(dbHelper, (HashObject)queryParams);

			// The row count for paging comes from the @PageTotal output parameter, not from the
			// rows returned.
			this.dataCount = dbHelper.OutputParameters.GetValue<int>("@PageTotal");

			// A second result table, when present, becomes the summary footer.
			if (dtArray.Length > 1)
				this.doSumTable = dtArray[1];

			return DoQuery(dtArray[0]);
		}

		private DataTable DoQuery(DataTable dt) {
			IHashObject hashObj = new HashObject();
			#region 另外 调用P_CW_GetCurrentTotal,得到期初余额 借贷方发生额

			string aTypeId = queryParams.GetValue<string>("SubjectID");
			string endDate = queryParams.GetValue<string>("EndDate");
			IHashObject iHashObj = new HashObject();
			double rpBalance = GetRPBalance(queryParams);

			// When InState is 0, the select key "ATypeCW_A" is used; any other value uses
			// "ATypeCW".
			if (queryParams.GetValue<int>("InState") == 0)
				hashObj["Select"] = "ATypeCW_A";
			else
				hashObj["Select"] = "ATypeCW";
			hashObj["ATypeId"] = aTypeId;
			// Only the subject is given; the other type ids are sent as "00000".
			hashObj["BTypeId"] = "00000";
			hashObj["ETypeId"] = "00000";
			hashObj["DTypeId"] = "00000";
			hashObj["EndDate"] = endDate;
			iHashObj = ReceiveAndPayOutProc.P_CW_GetCurrentTotalNew(hashObj);
			iHashObj["fRPBalance"] = rpBalance;

			#endregion
			double rpTotal = iHashObj.GetValue<double>("fRPBalance");
			double total = iHashObj.GetValue<double>("@prm_qicyue");
			double qty = iHashObj.GetValue<double>("@prm_qicqty");

			// Walks from the last row to the first. Each row gets the balances as they stand, then
			// the balances are rolled back by that row's amounts. Example: rpTotal 100, last row
			// rpdebittotal 30 and rplendtotal 10. The last row shows 100, and the row before it
			// shows 100 − 30 + 10 = 80. The balance column is always rptotal − total for the same
			// row.
			for (int i = dt.Rows.Count - 1; i >= 0; i--) {
				dt.Rows[i]["rptotal"] = rpTotal;
				dt.Rows[i]["total"] = total;
				dt.Rows[i]["balance"] = rpTotal - total;
				rpTotal = rpTotal - Convert.ToDouble(dt.Rows[i]["rpdebittotal"]) + Convert.ToDouble(dt.Rows[i]["rplendtotal"]);
				total = total - Convert.ToDouble(dt.Rows[i]["debittotal"]) + Convert.ToDouble(dt.Rows[i]["lendtotal"]);
			}
			return dt;
		}

		/// <summary>
		/// 获取一级科目的银行期初余额
		/// </summary>
		protected double GetRPBalance(IHashObject queryPa) {
			string Atypeid = queryPa.GetValue<string>("SubjectID");
			string enddate = queryPa.GetValue<string>("EndDate");
			int subjectid = GetSubjectKind(Atypeid);
			if (subjectid == -1) {
				return 0;
			}
			// Kind 1 is sent as Type 0 and kind 2 as Type 1. Any other kind is passed through
			// unchanged.
			if (subjectid == 1) {
				subjectid = 0;
			} else if (subjectid == 2) {
				subjectid = 1;
			}

			HashObject iHashObj = new HashObject();
			iHashObj["Type"] = subjectid;
			iHashObj["ATypeID"] = Atypeid;
			iHashObj["EndDate"] = enddate;
			IHashObject hashobj = new HashObject();
			hashobj = ReceiveAndPayOutProc.P_CN_GetRPBalance(iHashObj);

			return hashobj.GetValue<double>("@Balance");
		}

		protected int GetSubjectKind(string aTypeId) {
			return ReceiveAndPayOutProc.P_CW_GetAtypeProperty(aTypeId);
		}
	}
}
