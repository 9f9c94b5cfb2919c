/*
 * Builds the detail ledger of a current-account subject, broken down by the item ids that are
 * compared with each row's mtypeid. It loads the ledger rows and works out which item ids need an
 * opening row. It then adds one opening-balance row per id, with signs set by the account's
 * balance direction. Finally it passes the table to AccountDataSetFormater, which groups, sorts
 * and computes balance fields, and the result gets a price column added afterwards.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Carpa.Common;
using IndustryTradeServer.FAManage.DAL;
using CommonServer;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 往来科目余额表明细账
    /// </summary>
    public class AtypeMtypeDetailService : AssReportParentService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // Appends "M" to the account-type value prepared by the base class, so "X" becomes
            // "XM"; the key must already be set by base.SetQueryParams, or the ToString call
            // throws.
            PageParams["is_AccountType"] = PageParams["is_AccountType"].ToString() + "M";
        }

        /// <summary>
        /// 往来科目余额表-明细账
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The empty third argument fetches the main ledger rows; the same call with "KX"
                // is used further down only to find which ids carry amounts.
                DataTable dtResult = AssReportDAL.P_CW_AccountBook(dbHelper, param, "");
                dtResult.Columns.Add("isBlank", typeof(bool));
                dtResult.Columns.Add("direction", typeof(string));
                dtResult.Columns.Add("defaultdirection", typeof(string));
                // DataColumn SUBSTRING is 1-based, so for date text in yyyy-MM-dd form, month
                // takes characters 6-7 and day takes characters 9-10.
                dtResult.Columns.Add("month", typeof(string), "SUBSTRING(date,6,2)");
                dtResult.Columns.Add("day", typeof(string), "SUBSTRING(date,9,2)");
                dtResult.Columns.Add("endtotal", typeof(decimal));
                dtResult.Columns.Add("endqty", typeof(decimal));
                dtResult.Columns.Add("endoutmoney", typeof(decimal));
                DataColumn iniflag = dtResult.Columns.Add("iniflag", typeof(int));
                // ShowZeroDetail decides whether ids with no amounts still get an opening row; it
                // only affects the notZero branch below.
                bool notZero = AppUtils.ToBoolean(param["ShowZeroDetail"]);

                List<string> listiif = new List<string>();
                foreach (DataRow dr in dtResult.Rows)
                {
                    // Fetched rows get iniflag 1 and the opening rows added later get 0, so
                    // sorting on iniflag puts each group's opening row before its entries.
                    dr["iniflag"] = 1;
                    var t = dr["typeid"].ToString().Trim();
                    if (!string.IsNullOrEmpty(t)) listiif.Add(t);
                }

                // Load mode suspends notifications, index upkeep and constraints while rows are
                // added, until EndLoadData further down.
                dtResult.BeginLoadData();
                int i, j;

                DataTable ddtable = AssReportDAL.GetAtypeDirection();
                var d_id = param.GetValue<string>("is_AtypeId", String.Empty);
                // Single quotes are doubled so the id can sit inside the quoted Select filter; an
                // id such as a'b becomes 'a''b'.
                var atypedirection = ddtable.Select("typeid = '" + (d_id ?? string.Empty).Replace("'", "''") + "'");
                // An account with no direction entry falls back to "d"; only "l" flips the sign of
                // the opening balances.
                var direction = atypedirection.Length == 0 ? "d" : atypedirection[0]["direction"].ToString();

                List<string> mtypeList = new List<string>();
                var xtypeId = param.GetValue<string>("is_Xtypeid", "ALL");
                // An empty value or any casing of "ALL" gathers every item id from the data; any
                // other value restricts the report to that single id.
                if (string.IsNullOrEmpty(xtypeId) || xtypeId.ToUpper().Equals("ALL"))
                {
                    DataTable dataTable = AssReportDAL.P_CW_AccountBook(dbHelper, param, "KX");
                    DataTable dataTableBeginBalance = AssReportDAL.GetDetailBeginningBalance(dbHelper, "KX", param);
                    // Keeps only rows with a nonzero opening or period amount, quantity or
                    // foreign-currency amount on either side; the Contains check keeps mtypeList
                    // free of duplicates.
                    foreach (DataRow dr in dataTable.Select("bDebitTTL<>0 or bDebitQty<>0 or bLendTTL<>0 or bLendQty<>0 or nDebitTTL<>0 or nDebitQty<>0 or nLendTTL<>0 or nLendQty<>0 or wbDebitTTL<>0 or wbLendTTL<>0 or WnDebitTTL<>0 or WnLendTTL<>0"))
                    {
                        var xyId = dr["typeid"].ToString();
                        if (!string.IsNullOrEmpty(xyId) && !mtypeList.Contains(xyId)) mtypeList.Add(xyId);
                    }

                    for (i = 0; i < dataTableBeginBalance.Rows.Count; i++)
                    {
                        var xyId = dataTableBeginBalance.Rows[i]["xtypeid"].ToString();
                        // Ids that have an opening balance are included even when they have no
                        // movement in the period.
                        if (!string.IsNullOrEmpty(xyId) && !mtypeList.Contains(xyId)) mtypeList.Add(xyId);
                    }

                    if (notZero)
                    {
                        // Adds every collected typeid not already listed.
                        for (i = 0; i < listiif.Count; i++)
                        {
                            var xyId = listiif[i];
                            if (!string.IsNullOrEmpty(xyId) && !mtypeList.Contains(xyId)) mtypeList.Add(xyId);
                        }

                        // Ids passed in the DetailList array are added too, and each item is read
                        // as a HashObject.
                        if (param.ContainsKey("DetailList") && param["DetailList"] != null)
                        {
                            foreach (object item in (param["DetailList"] as object[]))
                            {
                                var hash = item as HashObject;
                                var xyId = hash.GetValue<string>("typeid");
                                if (!string.IsNullOrEmpty(xyId) && !mtypeList.Contains(xyId)) mtypeList.Add(xyId);
                            }
                        }
                    }
                }
                else
                {
                    mtypeList.Add(xtypeId);
                }
                for (j = 0; j < mtypeList.Count; j++)
                {
                    var typeid = mtypeList[j];
                    var nameid = BaseLocalData.GetMtyepUserCode(typeid);
                    var name = BaseLocalData.GetMtyepFullName(typeid);
                    var queryParams = new HashObject();
                    queryParams["bookname"] = param["bookname"];
                    // The account flag picks one of two select modes for the opening-balance
                    // query: 0 gives "ATYPECW_DA", and any other value gives "ATYPECW_D".
                    queryParams["prm_select"] = param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D";
                    queryParams["prm_atypeid"] = d_id;
                    queryParams["prm_btypeid"] = string.Empty;
                    queryParams["prm_etypeid"] = string.Empty;
                    queryParams["prm_dtypeid"] = string.Empty;
                    queryParams["prm_mtypeid"] = typeid;
                    var en = param["is_STime"].ToString();
                    // The opening balance is read up to the day before the start date, so a start
                    // on the 1st of a month reads through the last day of the previous month; a
                    // start date that does not parse makes Value throw.
                    queryParams["prm_enddate"] = DateUtils.DateToStr(DateUtils.StrToDate(en).Value.AddDays(-1));
                    var beginBalance = AssReportDAL.GetBeginData(dbHelper, queryParams);

                    var dr = dtResult.NewRow();
                    dtResult.Rows.Add(dr);
                    dr["summary"] = name + "  期    初"; 
                    // For a credit-direction account ("l") the three opening balances are negated,
                    // so @prm_qicyue 500 becomes -500; otherwise they are copied as returned.
                    dr["endtotal"] = direction == "l" ? -Convert.ToDouble(beginBalance["@prm_qicyue"]) : beginBalance["@prm_qicyue"];
                    dr["endqty"] = direction == "l" ? -Convert.ToDouble(beginBalance["@prm_qicqty"]) : beginBalance["@prm_qicqty"];
                    dr["endoutmoney"] = direction == "l" ? -Convert.ToDouble(beginBalance["@prm_wqicyue"]) : beginBalance["@prm_wqicyue"];
                    // The cumulative debit and credit figures from the opening query are defaults
                    // that are replaced below when the date query returns a result.
                    dr["debittotal"] = beginBalance["@prm_ljdebit"];
                    dr["lendtotal"] = beginBalance["@prm_ljlend"];
                    dr["debitqty"] = beginBalance["@prm_ljdebitqty"];
                    dr["lendqty"] = beginBalance["@prm_ljlendqty"];
                    dr["wdebittotal"] = beginBalance["@prm_wljdebit"];
                    dr["wlendtotal"] = beginBalance["@prm_wljlend"];

                    if (dtResult.Rows.Count > 0)
                    {
                        var preDate = "";
                        for (i = 0; i < dtResult.Rows.Count; i++)
                        {
                            // Rows with a null or empty mtypeid are compared as the empty string.
                            var mtypeid2 = dtResult.Rows[i]["mtypeid"].ToString();
                            mtypeid2 = string.IsNullOrEmpty(mtypeid2) ? "" : mtypeid2;
                            var fg = false;
                            // Matching works on prefixes in both directions: with typeid "01" a
                            // row with mtypeid "0102" matches, and with typeid "0102" a row with
                            // mtypeid "01" also matches.
                            if (mtypeid2.Length >= typeid.Length) fg = typeid.Equals(mtypeid2.Substring(0, typeid.Length));
                            else fg = mtypeid2.Equals(typeid.Substring(0, mtypeid2.Length));
                            if (!string.IsNullOrEmpty(typeid) && fg)
                            {
                                // The loop stops at the first matching row that has a date, so
                                // preDate is that row's date in table order.
                                preDate = dtResult.Rows[i]["date"].ToString();
                                if (!string.IsNullOrEmpty(preDate))
                                {
                                    break;
                                }
                            }
                        }

                        // If no such row is found, the report start date is used instead.
                        if (string.IsNullOrEmpty(preDate)) preDate = param.GetValue<string>("is_STime");
                        // The figures for that date overwrite the cumulative totals on the opening
                        // row; a null result keeps the values from the opening query.
                        var dateOcurr = AssReportDAL.P_CW_GetCurrDateOccur(preDate, queryParams);
                        if (dateOcurr != null)
                        {
                            dr["debittotal"] = dateOcurr["@DebitTotal"];
                            dr["lendtotal"] = dateOcurr["@LendTotal"];
                            dr["debitqty"] = dateOcurr["@DebitQty"];
                            dr["lendqty"] = dateOcurr["@LendQty"];
                            dr["wdebittotal"] = dateOcurr["@WDebitTotal"];
                            dr["wlendtotal"] = dateOcurr["@WLendTotal"];
                        }
                    }

                    // Marks the row as the opening row for the formatter, then sets the group key
                    // and the code and name shown for the group.
                    dr["iniflag"] = 0;
                    dr["typeid"] = typeid;
                    dr["usercode"] = nameid;
                    dr["fullname"] = name;

                }

                foreach (DataRow dr in dtResult.Rows)
                {
                    // Every row, opening rows included, carries the account's default direction
                    // for the formatter.
                    dr["defaultdirection"] = direction;
                }

                dtResult.AcceptChanges();
                dtResult.EndLoadData();
                // The formatter is configured by the calls below and does its work in DoFormat;
                // its ResultDataSet is what gets returned, not dtResult.
                var asf = new AccountDataSetFormater(dtResult, DataSetFormatType.DtypeDetail);
                // Period and year-end closing settings come from system values, with 0 as the
                // default when a value is not numeric.
                asf.SetPeriodFields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("period"), 0));
                asf.SetCheckOut12Fields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("CheckOut12"), 0) == 1);
                asf.SetMonthDayFields("period", "day");
                asf.SetHejiPosition("summary");
                // Balance columns are paired with expressions, so endtotal is fed from debittotal
                // - lendtotal, and the same holds for quantity and foreign-currency amount.
                asf.SetBalanceFields(new string[] { "endtotal", "endqty", "endoutmoney" },
                    new string[] { "debittotal - lendtotal", "debitqty - lendqty", "wdebittotal - wlendtotal" });
                asf.SetNeedCalcField("debittotal", "lendtotal", "debitqty", "lendqty", "wdebittotal", "wlendtotal");
                asf.SetDirectionField("direction");
                asf.SetDefaultDirectionField("defaultdirection");
                asf.SetHejiDisplayFields("usercode", "fullname");
                asf.SetGroupFields("typeid");
                asf.SetIniFlagField("iniflag");
                // Sorting by typeid, then iniflag, then period and day keeps each item's opening
                // row first and its entries in date order.
                asf.SetSortFields("typeid;iniflag;period;day");
                asf.DoFormat();
                // endprice is the absolute value of endtotal/endqty, or 0 when endqty is 0;
                // endtotal -300 with endqty 10 gives 30.
                asf.ResultDataSet.Columns.Add("endprice", typeof(decimal), "IIF(IIF(endqty=0,0,endtotal/endqty) < 0, -IIF(endqty=0,0,endtotal/endqty), IIF(endqty=0,0,endtotal/endqty))");
                return asf.ResultDataSet;
            }
        }
    }
}
