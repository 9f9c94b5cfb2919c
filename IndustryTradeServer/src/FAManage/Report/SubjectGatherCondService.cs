/*
 * Prepares the subject summary condition page. Initialize fills the page Context with the period
 * choices, the subject levels, the voucher types and the currency list. The web methods then let
 * the page turn a currency name into an id, and get the date ranges for the current year or for a
 * chosen period, plus the current period. Period and date work goes through MonthCommon, and
 * currency and voucher data come from direct SQL queries.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Report {

	/// <summary>
	/// 科目汇总表条件页对应服务
	/// </summary>
	public class SubjectGatherCondService : PageService {
		/// <summary>
		/// Each list is stored under its own Context key. GetCurrencyList writes Context itself
		/// instead of returning a value.
		/// </summary>
		public override void Initialize() {
			base.Initialize();
			Context["PeriodList"] = GetPeriodList();
			Context["SubjectLevel"] = GetSubjectLevel();
			Context["VoucherType"] = GetVoucherType();
			GetCurrencyList();
		}

		/// <summary>
		/// 获取期间数据
		/// </summary>
		private List<IHashObject> GetPeriodList() {
			// The list starts with an entry whose text is "当前年度" and whose value is "0". Each
			// string from MonthCommon.GetPeriodData(true) then follows, used as both its text and
			// its value.
			List<string> datas = MonthCommon.GetPeriodData(true);
			List<IHashObject> datas2 = new List<IHashObject>();
			//Begin 写入当前年度的值。
			IHashObject temp = new HashObject();
			temp["text"] = "当前年度";
			temp["value"] = "0";
			datas2.Add(temp);

			for (int i = 0; i < datas.Count; i++) {
				temp = new HashObject();
				temp["text"] = datas[i];
				temp["value"] = datas[i];
				datas2.Add(temp);
			}
			return datas2;
		}

		/// <summary>
		/// 加载币种数据
		/// </summary>
		private void GetCurrencyList() {
			// Rows with deleted = 1 are left out. ROW_NUMBER numbers the rows in the same
			// Standard-descending order the result is sorted by, so num 1 is the first row shown.
			string sql = "Select ROW_NUMBER() OVER(ORDER BY Standard desc) num ,foreignid,name From T_CW_Waibi where deleted <> 1 order by Standard desc, foreignid";
			using (DbHelper sdb = AppUtils.CreateDBHelper())
				Context["CurrencyList"] = sdb.ExecuteSQL(sql);
		}

		[NeedSyncProxy()]
		[WebMethod()]
		public int getCurrencyId(string CurrencyName) {
			int currencyId = -1;
			// The "全部" choice returns -1, the same value as an unknown name.
			if (CurrencyName == "全部") {
				currencyId = -1;
			} else {
				DbHelper sdb = AppUtils.CreateDBHelper();
				string szSql = "Select foreignid From T_CW_Waibi where Name = @Name order by Standard desc";
				// A null name is sent as an empty string.
				sdb.AddParameter("@Name", CurrencyName ?? string.Empty);
				DataTable dtb = sdb.ExecuteSQL(szSql);
				// No currency of that name, or a null id, gives -1.
				if (dtb.Rows.Count > 0 && dtb.Rows[0][0] != DBNull.Value) {
					// If several currencies share the name, the id comes from the first row in
					// Standard-descending order.
					currencyId = Convert.ToInt32(dtb.Rows[0][0]);
				} else {
					currencyId = -1;
				}
			}
			return currencyId;
		}

		private DataTable GetSubjectLevel() {
			DataTable dt = new DataTable();
			dt.Columns.Add("text");
			dt.Columns.Add("value");
			// Builds nine rows for levels 1 to 9. For example, i = 3 gives the text "第三级" and the
			// value "3".
			for (int i = 1; i <= 9; i++) {
				dt.Rows.Add(new object[] { string.Format("第{0}级", ConvertChinese(i.ToString())), i.ToString() });
			}

			return dt;
		}

		/// <summary>
		/// 加载凭证类型数据
		/// </summary>
		/// <returns>返回汇总了( 0、所有类型 )两项凭证类型DataTable组件集。</returns>
		private DataTable GetVoucherType() {
			using (DbHelper db = AppUtils.CreateDBHelper()) {
				// The group number comes from the system value vtGroupNo and is formatted into the
				// SQL. A fixed row with value 0 comes first, followed by the voucher types of that
				// group.
				int vtGroupNo = CommonFunc.GetSysValue("vtGroupNo").StringToInt();
				string sql = @"Select 0 as [value], '[所有类型]' as [Text]  
                               Union all  
                               Select vtid as [value],vtname as [text] from T_GBL_VoucherType where GroupNo = {0}";
				sql = string.Format(sql, vtGroupNo);
				return db.ExecuteSQL(sql);
			}
		}

		/// <summary>
		/// Only the strings "1" to "12" are mapped. Any other input, including null, returns an
		/// empty string.
		/// </summary>
		public string ConvertChinese(string str) {
			string retStr = "";
			switch (str) {
				case "1":
					retStr = "一";
					break;
				case "2":
					retStr = "二";
					break;
				case "3":
					retStr = "三";
					break;
				case "4":
					retStr = "四";
					break;
				case "5":
					retStr = "五";
					break;
				case "6":
					retStr = "六";
					break;
				case "7":
					retStr = "七";
					break;
				case "8":
					retStr = "八";
					break;
				case "9":
					retStr = "九";
					break;
				case "10":
					retStr = "十";
					break;
				case "11":
					retStr = "十一";
					break;
				case "12":
					retStr = "十二";
					break;
			}
			return retStr;
		}

		[WebMethod()]
		[NeedSyncProxy()]
		public IHashObject GetCurrentYearDateEnds() {
			IHashObject datas = new HashObject();
			string beginDate = "";
			string endDate = "";
			// Gets the start and end dates of the account year returned by
			// CommonFunc.GetCurrentYear through the two ref strings.
			MonthCommon.AccountYearDateEnds(CommonFunc.GetCurrentYear(), ref beginDate, ref endDate);
			datas["StartDate"] = beginDate;
			datas["EndDate"] = endDate;
			return datas;
		}

		[NeedSyncProxy()]
		[WebMethod()]
		public IHashObject GetPeriodDateEnds(int nPeriod) {
			IHashObject datas = new HashObject();
			string beginDate = "";
			string endDate = "";
			// Gets the start and end dates of period nPeriod from MonthCommon.SixPeriodToDate.
			MonthCommon.SixPeriodToDate(nPeriod, ref beginDate, ref endDate);

			datas["StartDate"] = beginDate;
			datas["EndDate"] = endDate;
			return datas;
		}

		[NeedSyncProxy()]
		[WebMethod()]
		public int GetPeriod() {
			return MonthCommon.GetCurrentPeriodSix().ToInt32();
		}
	}
}
