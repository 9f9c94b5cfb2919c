/*
 * Builds the department detail ledger for one account using a single DbHelper. It loads the book
 * rows, decides which detail items to report on, and adds one synthesized opening-balance row per
 * item. It then stamps the account's default direction on every row and hands the table to
 * AccountDataSetFormater for grouping, balances and sorting. A unit-price column is added to the
 * formatted result. The direction lookup and current-period occurrence calls do not receive the
 * shared DbHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Carpa.Common;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;

using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport {
    public class AtypeDepartmentDetailService : AssReportParentService {
        public override void Initialize() {
            base.Initialize();
        }

        protected override void SetQueryParams() {
            base.SetQueryParams();

            // Runs after the base has filled the query parameters and appends "M" to the existing
            // is_AccountType value.
            PageParams["is_AccountType"] = (PageParams["is_AccountType"].ToString() + "M");
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param) {
            using (DbHelper db = AppUtils.CreateDBHelper()) {
                DataTable dt = AssReportDAL.P_CW_AccountBook(db, param, "");

                dt.Columns.Add("isBlank", typeof(bool));
                dt.Columns.Add("direction", typeof(string));
                dt.Columns.Add("defaultdirection", typeof(string));
                // DataColumn expressions use 1-based SUBSTRING, so for a yyyy-MM-dd date string
                // characters 6–7 give the month and 9–10 give the day.
                dt.Columns.Add("month", typeof(string), "SUBSTRING(date,6,2)");
                dt.Columns.Add("day", typeof(string), "SUBSTRING(date,9,2)");
                dt.Columns.Add("endtotal", typeof(decimal));
                dt.Columns.Add("endqty", typeof(decimal));
                dt.Columns.Add("endoutmoney", typeof(decimal));
                DataColumn iniflag = dt.Columns.Add("iniflag", typeof(int));

                //  是否需显示零结转明细账
                var isShowZeroDetail = AppUtils.ToBoolean(param["ShowZeroDetail"]);

                List<string> colnsTypeId = new List<string>();

                foreach (DataRow row in dt.Rows) {
                    // Fetched rows get iniflag 1, and synthesized opening rows get 0 later. The
                    // sort on "typeid;iniflag;period;day" therefore puts each item's opening row
                    // first in its group.
                    row["iniflag"] = 1;

                    string typeId = row["typeid"].ToString().Trim();

                    // Ids gathered here are used only when zero-carryover details are requested.
                    if (!string.IsNullOrEmpty(typeId))
                        colnsTypeId.Add(typeId);
                }

                // Suspends notifications and constraint checks while rows are added. It is paired
                // with EndLoadData after AcceptChanges.
                dt.BeginLoadData();

                // 默认方向
                DataTable dir = AssReportDAL.GetAtypeDirection();
                string atypeid = param.GetValue<string>("is_AtypeId", string.Empty);
                // Single quotes are doubled so the id cannot break the DataTable.Select filter
                // literal.
                DataRow[] dirRows = dir.Select("typeid = '" + (atypeid ?? string.Empty).Replace("'", "''") + "'");
                // Falls back to "d" when the account has no direction row.
                string dtypedirection = dirRows.Length == 0 ? "d" : dirRows[0]["direction"].ToString();

                // step 1. 查询统计明细科目
                List<string> detailLst = new List<string>();
                // 查询全部统计明细科目
                string curDetail = param.GetValue<string>("is_Xtypeid", "ALL");
                // A null or empty value, or "ALL" in any letter case, collects every detail item.
                // Any other value reports only that one item.
                if (string.IsNullOrEmpty(curDetail) || curDetail.ToUpper().Equals("ALL")) {
                    DataTable ass = AssReportDAL.P_CW_AccountBook(db, param, "KX");
                    DataTable dtypeIni = AssReportDAL.GetDetailBeginningBalance(db, "KX", param);

                    //取科目发生
                    DataRow[] acctOccurRows = ass.Select(
                        "(bDebitTTL<>0 or bDebitQty<>0 or bLendTTL<>0 or bLendQty<>0" +
                        " or nDebitTTL<>0 or nDebitQty<>0 or nLendTTL<>0 or nLendQty<>0" +
                        " or wbDebitTTL<>0 or wbLendTTL<>0 or WnDebitTTL<>0 or WnLendTTL<>0)");
                    // Only rows with a nonzero amount or quantity in any of the twelve occurrence
                    // columns contribute. detailLst.Contains keeps each id once across all
                    // sources.
                    foreach (DataRow row in acctOccurRows) {
                        curDetail = row["typeid"].ToString();
                        if (!string.IsNullOrEmpty(curDetail) && !detailLst.Contains(curDetail))
                            detailLst.Add(curDetail);
                    }
                    //取科目期初（这些科目是真正有金额的科目）
                    for (int v = 0; v < dtypeIni.Rows.Count; v++) {
                        curDetail = dtypeIni.Rows[v]["xtypeid"].ToString();
                        if (!string.IsNullOrEmpty(curDetail) && !detailLst.Contains(curDetail))
                            detailLst.Add(curDetail);
                    }
                    //显示零结转明细账
                    if (isShowZeroDetail) {
                        //取科目维护（维护的是零）
                        for (int v = 0; v < colnsTypeId.Count; v++) {
                            curDetail = colnsTypeId[v];
                            if (!string.IsNullOrEmpty(curDetail) && !detailLst.Contains(curDetail))
                                detailLst.Add(curDetail);
                        }

                        if (param.ContainsKey("DetailList") && param["DetailList"] != null) {

                            // DetailList is treated as an object array of HashObject entries, each
                            // supplying a "typeid".
                            foreach (object det in param["DetailList"] as object[]) {
                                IHashObject detail = det as HashObject;
                                curDetail = detail.GetValue<string>("typeid");
                                if (!string.IsNullOrEmpty(curDetail) && !detailLst.Contains(curDetail))
                                    detailLst.Add(curDetail);
                            }
                        }

                    }

                } else {
                    detailLst.Add(curDetail);
                }

                // step 2. 根据统计明细科目取科目期初及本月合计
                for (int i = 0; i < detailLst.Count; i++) {
                    string typeid = detailLst[i];
                    string usercode = BaseLocalData.GetDtypeUserCode(typeid);
                    string fullName = BaseLocalData.GetDtypeFullName(typeid);

                    IHashObject inParams = new HashObject();
                    inParams["bookname"] = param["bookname"];
                    // ii_Account equal to 0 selects "ATYPECW_DA". Any other value selects
                    // "ATYPECW_D".
                    inParams["prm_select"] = (param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D");
                    inParams["prm_atypeid"] = atypeid;
                    inParams["prm_btypeid"] = string.Empty;
                    inParams["prm_etypeid"] = string.Empty;
                    inParams["prm_dtypeid"] = typeid;
                    inParams["prm_mtypeid"] = string.Empty;
                    // The opening balance is taken up to the day before is_STime, so it excludes
                    // the first day of the queried range.
                    inParams["prm_enddate"] = DateUtils.DateToStr((DateUtils.StrToDate(param["is_STime"].ToString()).Value.AddDays(-1)));

                    IHashObject preData = AssReportDAL.GetBeginData(db, inParams);
                    DataRow row = dt.NewRow();
                    // The new row is added before the scan below, so that scan also sees opening
                    // rows built for earlier items.
                    dt.Rows.Add(row);
                    row["summary"] = fullName + "  期    初";
                    // For an "l" direction account the opening amounts are negated, so a returned
                    // balance of 500 is stored as -500. Cumulative debit and lend totals keep
                    // their sign.
                    row["endtotal"] = dtypedirection == "l" ? (object)(-Convert.ToDouble(preData["@prm_qicyue"])) : preData["@prm_qicyue"];
                    row["endqty"] = dtypedirection == "l" ? (object)(-Convert.ToDouble(preData["@prm_qicqty"])) : preData["@prm_qicqty"];
                    row["endoutmoney"] = dtypedirection == "l" ? (object)(-Convert.ToDouble(preData["@prm_wqicyue"])) : preData["@prm_wqicyue"];
                    row["debittotal"] = preData["@prm_ljdebit"];
                    row["lendtotal"] = preData["@prm_ljlend"];
                    row["debitqty"] = preData["@prm_ljdebitqty"];
                    row["lendqty"] = preData["@prm_ljlendqty"];
                    row["wdebittotal"] = preData["@prm_wljdebit"];
                    row["wlendtotal"] = preData["@prm_wljlend"];
                    
                    if (dt.Rows.Count > 0) {//2017-09-18 异常：末级科目编码是其他科目编码的根时，包含这个根的科目找不到其他科目的累计发生数bug修改
                        string startDate = "";
                        for (int v = 0; v < dt.Rows.Count; v++) {
                            string curIx = dt.Rows[v]["projectid"].ToString();

                            curIx = string.IsNullOrEmpty(curIx) ? "" : curIx;
                            var isSubItem = false;
                            // The match works in both directions of prefix. With typeid "0101", a
                            // projectid of "010102" or "01" both match. An empty projectid also
                            // matches, because "0101".Substring(0, 0) equals "".
                            if (curIx.Length >= typeid.Length) {
                                isSubItem = (typeid.Equals(curIx.Substring(0, typeid.Length)));
                            } else {
                                isSubItem = (curIx.Equals(typeid.Substring(0, curIx.Length)));
                            }
                            

                            if (!string.IsNullOrEmpty(typeid) && isSubItem) {
                                                                             // 查到一个符合条件的第一个，即可break
                                startDate = dt.Rows[v]["date"].ToString();
                                // Matches with an empty date, such as the synthesized opening
                                // rows, do not stop the scan. Only the first match with a
                                // non-empty date ends it.
                                if (!string.IsNullOrEmpty(startDate))
                                    break;
                            }
                        }

                        // When no matching row has a date, the occurrence query starts at
                        // is_STime.
                        if (string.IsNullOrEmpty(startDate))
                            startDate = param.GetValue<string>("is_STime");

                        IHashObject curCret = AssReportDAL.P_CW_GetCurrDateOccur(startDate, inParams);

                        // When a result is returned, the current-period occurrence replaces the
                        // cumulative figures set from preData above. When the result is null, the
                        // cumulative figures remain.
                        if (curCret != null) {
                            row["debittotal"] = curCret["@DebitTotal"];
                            row["lendtotal"] = curCret["@LendTotal"];
                            row["debitqty"] = curCret["@DebitQty"];
                            row["lendqty"] = curCret["@LendQty"];
                            row["wdebittotal"] = curCret["@WDebitTotal"];
                            row["wlendtotal"] = curCret["@WLendTotal"];
                        }
                    }

                    row["iniflag"] = 0;
                    row["typeid"] = typeid;
                    row["usercode"] = usercode;
                    row["fullname"] = fullName;
                }

                // 设置默认方向
                foreach (DataRow row in dt.Rows) {
                    // Every row, fetched or synthesized, gets the account's direction. The
                    // formatter reads this value as the default direction field.
                    row["defaultdirection"] = dtypedirection;
                }

                dt.AcceptChanges();
                dt.EndLoadData();

                AccountDataSetFormater formater = new AccountDataSetFormater(
                    dt,
                    DataSetFormatType.DtypeDetail);
                // Non-numeric or missing system values become 0, so CheckOut12 is on only when the
                // stored value parses to exactly 1.
                formater.SetPeriodFields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("period"), 0));
                formater.SetCheckOut12Fields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("CheckOut12"), 0) == 1);
                formater.SetMonthDayFields("period", "day");
                formater.SetHejiPosition("summary");
                // Each balance column is paired by position with a difference expression: endtotal
                // with debittotal - lendtotal, endqty with the quantity difference, and
                // endoutmoney with the w-prefixed difference.
                formater.SetBalanceFields(
                    new string[] { "endtotal", "endqty", "endoutmoney" },
                    new string[] { "debittotal - lendtotal", "debitqty - lendqty", "wdebittotal - wlendtotal" });
                formater.SetNeedCalcField("debittotal", "lendtotal", "debitqty", "lendqty", "wdebittotal", "wlendtotal");
                formater.SetDirectionField("direction");
                formater.SetDefaultDirectionField("defaultdirection");
                formater.SetHejiDisplayFields("usercode", "fullname");
                formater.SetGroupFields("typeid");
                formater.SetIniFlagField("iniflag");
                // Rows are grouped per typeid and ordered by the flag, then by period and day.
                formater.SetSortFields("typeid;iniflag;period;day");

                formater.DoFormat();

                // The unit price is the absolute value of endtotal/endqty, or 0 when endqty is 0.
                // For example, endtotal -300 and endqty 6 give 50. The column is added after
                // DoFormat so that it applies to the formatted table.
                formater.ResultDataSet.Columns.Add(
                    "endprice",
                    typeof(decimal),
                    "IIF(IIF(endqty=0,0,endtotal/endqty) < 0, -IIF(endqty=0,0,endtotal/endqty), IIF(endqty=0,0,endtotal/endqty))");

                return formater.ResultDataSet;
            }
        }
    }
}
