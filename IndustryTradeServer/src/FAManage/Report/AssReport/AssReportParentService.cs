/*
 * Builds the data tables behind a family of auxiliary-accounting report pages. Initialize first
 * normalizes PageParams through SetQueryParams, then fills the page Context, including the table
 * from the overridable GetDataSource, which is null here. Subclasses override GetDataSource and
 * usually call one of the protected General*DataSource builders. Each builder opens its own
 * DbHelper, loads raw ledger rows through AssReportDAL, adds working columns and opening figures
 * from GetBeginData or GetBeginningBalance, then configures AccountDataSetFormater, whose
 * ResultDataSet is returned. Across the builders, an account whose direction is "l" has its
 * opening amounts negated before formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonServer;
using ServerCommonLibrary.Common;
using Carpa.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web;
using Galbenia.Web.Handlers;
using Galbenia.XiWa;
using IndustryTradeServer.FAManage.DAL.Report;
using System.Data;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport
{
    /// <summary>
    /// Abstract base for the report services; a subclass supplies GetDataSource and sets functionno
    /// when the page needs the cost-visibility flag.
    /// </summary>
    public abstract class AssReportParentService : FAManageService
    {
       
        /// <summary>
        /// The order matters: SetQueryParams must run before PageParams is stored in Context and
        /// before GetDataSource, because the builders read the keys it derives, such as
        /// is_AccountType.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Derives is_AccountType, ac_Xtype and is_SummFlat from bookname; a subclass override
            // that throws here stops every later Context entry from being set.
            SetQueryParams();
            // ForeignInUse is read as a Boolean and defaults to false when the page did not send
            // it.
            Context["ForeignInUse"] = PageParams.GetValue<Boolean>("ForeignInUse", false);
            // Stores the same PageParams object that SetQueryParams has just changed, so the page
            // sees the derived keys too.
            Context["queryParams"] = PageParams;
            // The display year is the CurrentYear system value with the 年 suffix appended as a
            // plain string.
            Context["accountYear"] = CommonFunc.GetSysValue("CurrentYear") + "年";
            Context["IsGM"] = CommonFunc.IsGM();
            Context["IsCMSQ"] = CommonFunc.IsCMSQ();
            // Runs the subclass data source once during page setup; with the base implementation
            // Context["dataSource"] is null.
            Context["dataSource"] = GetDataSource(PageParams);
            // functionno keeps its default 0 unless a subclass assigns it before this point, and
            // with 0 no CheckViewCost entry is added to Context.
            if (functionno != 0)
            {
                Context["CheckViewCost"] = CheckViewCost(functionno);
            }
        }

        /// <summary>
        /// Also exposed as a web method so the client can repeat the check; it only forwards to
        /// CommonFunc.CheckViewCost.
        /// </summary>
        [WebMethod]
        public bool CheckViewCost(int functiono)
        {
            return CommonFunc.CheckViewCost(functiono);
        }

        /// <summary>
        /// 设置查询参数
        /// 如果需要对查询参数额外处理请在子类中重写，在重写方法中最后加调base.SetQueryParams()
        /// </summary>
        protected virtual void SetQueryParams()
        {
            // bookname must be present and at least three characters long, otherwise ToString or
            // Substring throws. For a bookname "KXK", characters 1–2 give is_AccountType "XK" and
            // character 0 gives ac_Xtype "K".
            PageParams["is_AccountType"] = PageParams["bookname"].ToString().Substring(1, 2);
            PageParams["ac_Xtype"] = PageParams["bookname"].ToString()[0].ToString();//后来增加类型
            // is_SummFlat is always a 30-character run of '1' here, regardless of bookname.
            PageParams["is_SummFlat"] = new string('1', 30);

        }
        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="param">参数对象</param>
        /// <returns>返回数据集</returns>
        [NeedSyncProxy]
        [WebMethod]
        public virtual DataTable GetDataSource(IHashObject param)
        {
            // Placeholder result; Initialize stores whatever an override returns, so without one
            // the page gets null.
            return null;
        }

        /// <summary>
        /// 获取核算类型的下级核算类型信息 多栏账
        /// </summary>
        /// <param name="ord"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetSonAtype(int ord)
        {
            // Uses the DAL overload without a DbHelper, unlike the builder
            // GeneralMutilColDataSource, which passes its own open helper.
            return AssReportDAL.GetSonColAtypes(ord);
        }

        /// <summary>
        /// 获取AtypeCw(核算类别表) 多栏账
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="table"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetBasicFullName(string typeid, string table, string mode)
        {
            // Thin web-callable wrapper; the lookup, including how mode is used, is done entirely
            // in CommonFunc.GetBasicFullName.
            return CommonFunc.GetBasicFullName(typeid, table, mode);
        }

        /// <summary>
        /// 通用辅助余额表数据源
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        protected DataTable GeneralAssBalanceDataSource(IHashObject param)
        {
            // One DbHelper serves every query in this balance builder and is disposed when the
            // table has been formatted.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The empty third argument is the mode passed to P_CW_AccountBook; each returned
                // row carries a typeid that is matched against opening balances below.
                DataTable tmp = AssReportDAL.P_CW_AccountBook(dbHelper, param, "");
                // Every source row starts with isHeji false.
                tmp.Columns.Add(new DataColumn() { ColumnName = "isHeji", DataType = typeof(bool), DefaultValue = false });
                // Only added when P_CW_AccountBook did not return it, because adding a second
                // column with the same name throws DuplicateNameException.
                if (!tmp.Columns.Contains("direction"))
                    tmp.Columns.Add(new DataColumn() { ColumnName = "direction", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "qcdirection", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "defaultdirection", DataType = typeof(string), DefaultValue = string.Empty });
                // The opening and closing columns default to 0, so rows with no opening match
                // still hold numbers for the zero filter and the balance formulas.
                tmp.Columns.Add(new DataColumn() { ColumnName = "qctotal", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "qcqty", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "qcoutmoney", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endtotal", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endqty", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endoutmoney", DataType = typeof(decimal), DefaultValue = 0 });

                string accountType = param.GetValue<string>("is_AccountType", string.Empty);
                // For "XK" no single default direction is looked up, because each row later uses
                // its own direction column; every other type shares the direction of is_AtypeId.
                string defaultDirection = accountType == "XK" ? string.Empty : AssReportDAL.GetDirection(param.GetValue<string>("is_AtypeId", string.Empty));
                //期初余额
                DataTable dtBeginBalance = AssReportDAL.GetBeginningBalance(dbHelper, param);
                // BeginLoadData suspends notifications, index maintenance and constraints while
                // every row is edited; EndLoadData at 130 restores them.
                tmp.BeginLoadData();
                foreach (DataRow dr in tmp.Rows)
                {
                    // "KX" books match opening rows on xtypeid, all others on atypeid, using the
                    // current row's typeid in both cases.
                    string filter = accountType == "KX" ? string.Format("xtypeid = '{0}'", dr["typeid"].ToString()) : string.Format("atypeid = '{0}'", dr["typeid"].ToString());
                    DataRow[] foundRows = dtBeginBalance.Select(filter);
                    // Only the first matching opening row is used. When its direction is "l" the
                    // amount is negated, so qicyue 500 becomes qctotal -500; with no match the
                    // value is 0. The same rule is applied to quantity and foreign amount below.
                    dr["qctotal"] = foundRows.Length == 0 ? (object)0 : foundRows[0]["direction"].ToString() == "l" ? (object)(-Convert.ToDouble(foundRows[0]["qicyue"])) : foundRows[0]["qicyue"];
                    dr["qcqty"] = foundRows.Length == 0 ? (object)0 : foundRows[0]["direction"].ToString() == "l" ? (object)(-Convert.ToDouble(foundRows[0]["qicqty"])) : foundRows[0]["qicqty"];
                    dr["qcoutmoney"] = foundRows.Length == 0 ? (object)0 : foundRows[0]["direction"].ToString() == "l" ? (object)(-Convert.ToDouble(foundRows[0]["wqicyue"])) : foundRows[0]["wqicyue"];
                    // For "XK" the default direction is copied from the row's own direction,
                    // otherwise the one value found for is_AtypeId.
                    dr["defaultdirection"] = accountType == "XK" ? dr["direction"] : defaultDirection;
                }
                // Commits the edits so the formatter receives rows in the Unchanged state.
                tmp.AcceptChanges();
                tmp.EndLoadData();

                // "KX" books are formatted as item-class balances, every other type as an
                // auxiliary balance.
                DataSetFormatType formatType = accountType == "KX" ? DataSetFormatType.ItemClassBalance : DataSetFormatType.AssBalance;
                AccountDataSetFormater dataSetFormater;
                // isFilterZero defaults to true. The end columns are still at their default 0 at
                // this point, so in practice a row is kept only when an opening or movement amount
                // is nonzero.
                if (param.GetValue<bool>("isFilterZero", true))
                    dataSetFormater = new AccountDataSetFormater(tmp, tmp.Select("qctotal<>0 or qcqty<>0 or qcoutmoney<>0 or wndebitttl<>0 or wnlendttl<>0 or ndebitttl<>0 or nlendttl<>0 or ndebitqty <> 0 or nlendqty<>0 or endtotal<>0 or endqty<>0 or endoutmoney <> 0"), formatType);
                else
                    dataSetFormater = new AccountDataSetFormater(tmp, formatType);
                // Groups on usercode and writes the total label into fullname.
                dataSetFormater.SetGroupFields("usercode");
                dataSetFormater.SetHejiPosition("fullname");
                dataSetFormater.SetDefaultDirectionField("defaultdirection");
                dataSetFormater.SetDirectionField("direction", "qcdirection");
                dataSetFormater.SetIniBalanceFields(new string[] { "qctotal", "qcqty", "qcoutmoney" });
                // The end columns are configured as opening plus debit minus credit; for example
                // qctotal 100, ndebitttl 30 and nlendttl 10 give endtotal 120.
                dataSetFormater.SetBalanceFields(new string[] { "endtotal", "endqty", "endoutmoney" }, new string[] { "qctotal + ndebitttl - nlendttl", "qcqty + ndebitqty - nlendqty", "qcoutmoney + wndebitttl - wnlendttl" });
                // "KX" books also total quantity and foreign-currency movements, while other types
                // total only the two money columns.
                if (accountType == "KX")
                    dataSetFormater.SetNeedCalcField("ndebitttl", "nlendttl", "ndebitqty", "nlendqty", "wndebitttl", "wnlendttl");
                else
                    dataSetFormater.SetNeedCalcField("ndebitttl", "nlendttl");
                // "KX" results are ordered by typeid, the rest by usercode, matching the filter
                // key chosen at 122.
                dataSetFormater.SetSortFields(accountType == "KX" ? "typeid" : "usercode");
                // DoFormat must come after all Set* calls; ResultDataSet is only read after it has
                // run.
                dataSetFormater.DoFormat();
                // Added after formatting so the price is also computed on any rows the formatter
                // produced. It is the absolute value of qctotal/qcqty and 0 when qcqty is 0; for
                // example qctotal -200 with qcqty 4 gives 50.
                dataSetFormater.ResultDataSet.Columns.Add(new DataColumn()
                {
                    ColumnName = "qcprice",
                    DataType = typeof(decimal),
                    Expression = "IIF(IIF(qcqty=0,0,qctotal/qcqty)< 0, -IIF(qcqty=0,0,qctotal/qcqty), IIF(qcqty=0,0,qctotal/qcqty))"
                });
                // Same absolute unit-price rule applied to the closing balance: endtotal 90 with
                // endqty -3 gives 30, and endqty 0 gives 0.
                dataSetFormater.ResultDataSet.Columns.Add(new DataColumn()
                {
                    ColumnName = "endprice",
                    DataType = typeof(decimal),
                    Expression = "IIF(IIF(endqty=0,0,endtotal/endqty) < 0, -IIF(endqty=0,0,endtotal/endqty),IIF(endqty=0,0,endtotal/endqty))"
                });
                return dataSetFormater.ResultDataSet;
            }
        }

        /// <summary>
        /// 通用辅助明细表数据源
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        protected DataTable GeneralAssDetailDataSource(IHashObject param)
        {
            // The detail builder lists every account that appears, then re-queries each one
            // separately and adds an opening row for each before formatting.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Holds the distinct account ids in first-seen order; this order drives both the
                // re-query and the opening rows.
                List<string> atypeIds = new List<string>();
                // Writes into the caller's parameter object; after the method returns, is_AtypeId
                // holds the last account id processed, or "00000" when none was found.
                param["is_AtypeId"] = "00000";//00000 表示明细到最后级科目
                DataTable tmp = AssReportDAL.P_CW_AccountBook(dbHelper, param, "");
                // Collects typeids from the summary query, skipping empty ones and duplicates.
                for (int i = 0; i < tmp.Rows.Count; i++)
                {
                    string atypeId = tmp.Rows[i]["typeid"].ToString();
                    if (!string.IsNullOrEmpty(atypeId) && !atypeIds.Contains(atypeId))
                        atypeIds.Add(atypeId);
                }
                //有些时候需要显示期初余额，那么从期初余额表里把有期初余额的相关核算明细加入结果集

                string bookname = param.GetValue<string>("bookname", "");
                if (!string.IsNullOrEmpty(bookname))
                {
                    // Uses the last two characters of bookname, so "KXK" yields "XK"; a bookname
                    // shorter than two characters makes Substring throw.
                    bookname = bookname.Substring(bookname.Length - 2, 2);
                   if (bookname.Equals("XK"))
                    {
                        // Receives the two-character suffix, not the full bookname, plus the
                        // current parameters.
                        DataTable MytmpBalanceAss = AssReportDAL.GetDetailBeginningBalance(dbHelper, bookname, param);
                        for (int i = 0; i < MytmpBalanceAss.Rows.Count; i++)
                        {
                            // Accounts with an opening balance are merged into the same distinct
                            // list, so an account with no movements still gets a section.
                            string atypeId = MytmpBalanceAss.Rows[i]["atypeid"].ToString();
                            if (!string.IsNullOrEmpty(atypeId) && !atypeIds.Contains(atypeId))
                                atypeIds.Add(atypeId);
                        }
                    }
                }
                // Clear removes the rows but keeps the schema, so each per-account result can be
                // copied into the same columns.
                tmp.Clear(); //清空存放

                if (atypeIds.Count > 0)
                {
                    tmp.BeginLoadData();
                    for (int i = 0; i < atypeIds.Count; i++)
                    {
                        // Re-runs the account book for one account at a time by overwriting
                        // is_AtypeId in the shared parameters.
                        param["is_AtypeId"] = atypeIds[i]; //指定核算类型
                        var assData = AssReportDAL.P_CW_AccountBook(dbHelper, param, "");
                        foreach (DataRow item in assData.Rows)
                        {
                            DataRow dr = tmp.NewRow();
                            for (int j = 0; j < tmp.Columns.Count; j++)
                                dr[tmp.Columns[j].ColumnName] = item[tmp.Columns[j].ColumnName];
                            tmp.Rows.Add(dr);
                        }
                    }
                    tmp.AcceptChanges();
                    tmp.EndLoadData();
                }

                tmp.Columns.Add(new DataColumn() { ColumnName = "isBlank", DataType = typeof(bool), DefaultValue = false });
                tmp.Columns.Add(new DataColumn() { ColumnName = "direction", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "defaultdirection", DataType = typeof(string), DefaultValue = string.Empty });
                // DataColumn SUBSTRING is 1-based, so for a yyyy-MM-dd date string characters 6–7
                // give the month and characters 9–10 the day.
                tmp.Columns.Add(new DataColumn() { ColumnName = "month", DataType = typeof(string), Expression = "SUBSTRING(date,6,2)" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "day", DataType = typeof(string), Expression = "SUBSTRING(date,9,2)" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endtotal", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endqty", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endoutmoney", DataType = typeof(decimal), DefaultValue = 0 });
                // Movement rows default to iniflag 1 and opening rows are set to 0, which lets the
                // sort key usercode;iniflag;date put each account's opening row ahead of its
                // movements.
                tmp.Columns.Add(new DataColumn() { ColumnName = "iniflag", DataType = typeof(int), DefaultValue = 1 });

                // Account directions are loaded once and searched for every account and every row
                // below.
                DataTable dtCalcDirection = AssReportDAL.GetAtypeDirection();
                tmp.BeginLoadData();
                //期初余额
                for (int i = 0; i < atypeIds.Count; i++)
                {
                    IHashObject getBeginDataParam = new HashObject();
                    string atypeId = atypeIds[i];
                    
                    getBeginDataParam["bookname"] = param["bookname"];
                    // ii_Account 0 selects one mode string and any other value the second one; the
                    // same switch appears in every builder.
                    getBeginDataParam["prm_select"] = param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D";
                    getBeginDataParam["prm_atypeid"] = atypeId;
                    getBeginDataParam["prm_btypeid"] = param.GetValue<string>("is_BtypeId", "");
                    getBeginDataParam["prm_etypeid"] = param.GetValue<string>("is_EtypeId", "");
                    getBeginDataParam["prm_dtypeid"] = param.GetValue<string>("is_DtypeId", "");
                    getBeginDataParam["prm_mtypeid"] = param.GetValue<string>("is_MtypeId", "");
                    // The opening balance is taken up to the day before is_STime, so is_STime must
                    // be present and parseable, or Value throws.
                    getBeginDataParam["prm_enddate"] = DateUtils.DateToStr(DateUtils.StrToDate(param["is_STime"].ToString()).Value.AddDays(-1));
                    IHashObject returnBeginDataParam = AssReportDAL.GetBeginData(dbHelper, getBeginDataParam);
                    DataRow[] foundAtype = dtCalcDirection.Select("typeid = '" + atypeId + "'");
                    // An account missing from the direction table is treated as "d", so its
                    // opening amounts keep their sign.
                    string calcDirection = foundAtype.Length == 0 ? "d" : foundAtype[0]["direction"].ToString();
                    DataRow dr = tmp.NewRow();
                    // The row is added before it is filled, so it is already part of tmp.Rows
                    // during the date search below.
                    tmp.Rows.Add(dr);
                    dr["summary"] = "期    初";
                    // With direction "l", a qicyue of 800 is stored as endtotal -800; the opening
                    // balance is placed in the end columns, which seed the running balance.
                    dr["endtotal"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_qicyue"]) : returnBeginDataParam["@prm_qicyue"];
                    dr["endqty"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_qicqty"]) : returnBeginDataParam["@prm_qicqty"];
                    dr["endoutmoney"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_wqicyue"]) : returnBeginDataParam["@prm_wqicyue"];

                    // Cumulative figures from GetBeginData are the fallback; they are replaced
                    // when P_CW_GetCurrDateOccur returns a result.
                    dr["debittotal"] = returnBeginDataParam["@prm_ljdebit"];
                    dr["lendtotal"] = returnBeginDataParam["@prm_ljlend"];
                    dr["debitqty"] = returnBeginDataParam["@prm_ljdebitqty"];
                    dr["lendqty"] = returnBeginDataParam["@prm_ljlendqty"];
                    dr["wdebittotal"] = returnBeginDataParam["@prm_wljdebit"];
                    dr["wlendtotal"] = returnBeginDataParam["@prm_wljlend"];

                    // This check always passes, because the opening row was added just above.
                    if (tmp.Rows.Count > 0)
                    {
                        string startdate = "";
                        // Takes the first non-empty date among this account's rows; the new
                        // opening row has no typeid yet, so it is never matched, and with no dated
                        // rows the period start is used.
                        for (int j = 0; j < tmp.Rows.Count; j++)
                        {
                            if (!string.IsNullOrEmpty(atypeId) && atypeId.Equals(tmp.Rows[j]["typeid"].ToString()))
                            {
                                startdate = tmp.Rows[j]["date"].ToString();
                                if (!string.IsNullOrEmpty(startdate))
                                {
                                    break;
                                }
                            }
                        }
                        if (string.IsNullOrEmpty(startdate))
                            startdate = param.GetValue<string>("is_STime");

                        // Asks for the amounts already booked on the start date, using the same
                        // account filters as the opening query.
                        IHashObject getCurrDateOccurParam = AssReportDAL.P_CW_GetCurrDateOccur(startdate, getBeginDataParam);
                        if (getCurrDateOccurParam != null)
                        {
                            dr["debittotal"] = getCurrDateOccurParam["@DebitTotal"];
                            dr["lendtotal"] = getCurrDateOccurParam["@LendTotal"];
                            dr["debitqty"] = getCurrDateOccurParam["@DebitQty"];
                            dr["lendqty"] = getCurrDateOccurParam["@LendQty"];
                            dr["wdebittotal"] = getCurrDateOccurParam["@WDebitTotal"];
                            dr["wlendtotal"] = getCurrDateOccurParam["@WLendTotal"];
                        }
                    }
                    dr["iniflag"] = 0;
                    dr["typeid"] = atypeId;

                    // The helper is shared with the earlier DAL calls, so stale parameters are
                    // cleared before @TypeId is bound.
                    dbHelper.Command.Parameters.Clear();
                    string SQL = "Select UserCode, FullName From AtypeCw Where TypeId = @TypeId";
                    dbHelper.AddParameter("@TypeId", atypeId);
    
                    // Looks up the account's code and name so the opening row sorts and displays
                    // with its account; an unknown id leaves both empty.
                    DataRow drAtypeCw = CommonFunc.ExecuteFirstRowSQL(dbHelper, SQL);
                    
                    if (drAtypeCw != null)
                    { 
                        dr["usercode"] = drAtypeCw["usercode"].ToString();
                        dr["fullname"] = drAtypeCw["fullname"].ToString();
                    }
                    else
                    {
                        dr["usercode"] = "";
                        dr["fullname"] = "";
                    }
                }

                foreach (DataRow dr in tmp.Rows)
                {
                    // Every row, opening rows included, gets its account's direction; unlike
                    // calcDirection, an unknown account gives an empty string, not "d".
                    DataRow[] foundRows = dtCalcDirection.Select("typeid = '" + dr["typeid"].ToString() + "'");
                    dr["defaultdirection"] = foundRows.Length == 0 ? string.Empty : foundRows[0]["direction"].ToString();
                }
                tmp.AcceptChanges();
                tmp.EndLoadData();

                AccountDataSetFormater dataSetFormater = new AccountDataSetFormater(tmp, DataSetFormatType.DtypeDetail);
                // A missing or non-numeric period setting becomes 0, and CheckOut12 counts as on
                // only when it equals 1.
                dataSetFormater.SetPeriodFields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("period"), 0));
                dataSetFormater.SetCheckOut12Fields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("CheckOut12"), 0) == 1);

                dataSetFormater.SetMonthDayFields("period", "day");
                dataSetFormater.SetHejiPosition("summary");
                // Within each typeid group the end columns are configured to accumulate debit
                // minus credit on top of the opening row's values.
                dataSetFormater.SetBalanceFields(new string[] { "endtotal", "endqty", "endoutmoney" }, new string[] { "debittotal - lendtotal", "debitqty - lendqty", "wdebittotal - wlendtotal" });
                dataSetFormater.SetNeedCalcField("debittotal", "lendtotal", "debitqty", "lendqty", "wdebittotal", "wlendtotal");
                dataSetFormater.SetDefaultDirectionField("defaultdirection");
                dataSetFormater.SetDirectionField("direction");
                // Total rows show usercode and fullname, and grouping on typeid keeps each
                // account's total separate.
                dataSetFormater.SetHejiDisplayFields("usercode", "fullname");
                dataSetFormater.SetGroupFields("typeid");
                dataSetFormater.SetIniFlagField("iniflag");
                dataSetFormater.SetSortFields("usercode;iniflag;date;period;day");
                dataSetFormater.DoFormat();
                // Absolute unit price of the running balance, 0 whenever endqty is 0.
                dataSetFormater.ResultDataSet.Columns.Add(new DataColumn()
                {
                    ColumnName = "endprice",
                    DataType = typeof(decimal),
                    Expression = "IIF(IIF(endqty=0,0,endtotal/endqty) < 0, -IIF(endqty=0,0,endtotal/endqty),IIF(endqty=0,0,endtotal/endqty))"
                });
                return dataSetFormater.ResultDataSet;

            }
        }

        /// <summary>
        /// 通用三栏账数据源
        /// </summary>
        /// <returns></returns>
        protected DataTable GeneralThreeColDataSource(IHashObject param)
        {
            // Three-column ledger for the single account in is_AtypeId; all rows form one group
            // because typeid is the constant "00000".
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                var tmp = AssReportDAL.P_CW_AccountBook(dbHelper, param, "");
                // Every row, including the opening row added below, gets typeid "00000", so
                // SetGroupFields("typeid") yields one group.
                tmp.Columns.Add(new DataColumn() { ColumnName = "typeid", DataType = typeof(string), DefaultValue = "00000" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "direction", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "defaultdirection", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "summary", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endtotal", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endqty", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endoutmoney", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "year", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "cmonth", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "iniflag", DataType = typeof(int), DefaultValue = 1 });

                //期初余额                
                IHashObject getBeginDataParam = new HashObject();
                getBeginDataParam["bookname"] = param["bookname"];
                getBeginDataParam["prm_select"] = param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D";
                // Uses is_AtypeId directly, unlike the detail builder, which loops over discovered
                // accounts.
                getBeginDataParam["prm_atypeid"] = param.GetValue<string>("is_AtypeId", "");
                getBeginDataParam["prm_btypeid"] = param.GetValue<string>("is_BtypeId", "");
                getBeginDataParam["prm_etypeid"] = param.GetValue<string>("is_EtypeId", "");
                getBeginDataParam["prm_dtypeid"] = param.GetValue<string>("is_DtypeId", "");
                getBeginDataParam["prm_mtypeid"] = param.GetValue<string>("is_MtypeId", "");
                getBeginDataParam["prm_enddate"] = DateUtils.DateToStr(DateUtils.StrToDate(param["is_STime"].ToString()).Value.AddDays(-1));
                IHashObject returnBeginDataParam = AssReportDAL.GetBeginData(dbHelper, getBeginDataParam);
                DataTable dtCalcDirection = AssReportDAL.GetAtypeDirection();
                string calcDirection;
                DataRow[] foundAtype = dtCalcDirection.Select("typeid = '" + param.GetValue<string>("is_AtypeId", "") + "'");
                // An account without a direction entry counts as "d", leaving opening amounts
                // unsigned.
                calcDirection = foundAtype.Length == 0 ? "d" : foundAtype[0]["direction"].ToString();
                tmp.BeginLoadData();
                DataRow dr = tmp.NewRow();
                // The opening row is appended at the end, and its position in the output is left
                // to the formatter's iniflag;period sort.
                tmp.Rows.Add(dr);
                dr["summary"] = "期初余额";
                // Direction "l" negates the opening balance, quantity and foreign amount, for
                // example 250 becomes -250.
                dr["endtotal"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_qicyue"]) : returnBeginDataParam["@prm_qicyue"];
                dr["endqty"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_qicqty"]) : returnBeginDataParam["@prm_qicqty"];
                dr["endoutmoney"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_wqicyue"]) : returnBeginDataParam["@prm_wqicyue"];
                //期初余额修改
                dr["debittotal"] = returnBeginDataParam["@prm_ljdebit"];
                dr["lendtotal"] = returnBeginDataParam["@prm_ljlend"];
                dr["debitqty"] = returnBeginDataParam["@prm_ljdebitqty"];
                dr["lendqty"] = returnBeginDataParam["@prm_ljlendqty"];
                dr["wdebittotal"] = returnBeginDataParam["@prm_wljdebit"];
                dr["wlendtotal"] = returnBeginDataParam["@prm_wljlend"];

                // Always true here, because the opening row is already in tmp.
                if (tmp.Rows.Count > 0)
                {
                    string startdate = "";
                    for (int i = 0; i < tmp.Rows.Count; i++)
                    {
                        // This builder searches the startdate column from the account book, and
                        // the new opening row's empty value is skipped.
                        startdate = tmp.Rows[i]["startdate"].ToString();
                        if (!string.IsNullOrEmpty(startdate))
                        {
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(startdate))
                        startdate = param.GetValue<string>("is_STime");
                    var tmpHashObject = AssReportDAL.P_CW_GetCurrDateOccur(startdate, getBeginDataParam);
                    if (tmpHashObject != null)
                    {
                        dr["debittotal"] = tmpHashObject["@DebitTotal"];
                        dr["lendtotal"] = tmpHashObject["@LendTotal"];
                        dr["debitqty"] = tmpHashObject["@DebitQty"];
                        dr["lendqty"] = tmpHashObject["@LendQty"];
                        dr["wdebittotal"] = tmpHashObject["@WDebitTotal"];
                        dr["wlendtotal"] = tmpHashObject["@WLendTotal"];
                    }
                }

                dr["iniflag"] = 0;
                // The opening row has no period, whereas the detail variant sets period 0.
                dr["period"] = DBNull.Value;
                // All rows share the single account's direction as their default direction.
                foreach (System.Data.DataRow item in tmp.Rows) item["defaultdirection"] = calcDirection;
                tmp.AcceptChanges();
                tmp.EndLoadData();

                AccountDataSetFormater dataSetFormater = new AccountDataSetFormater(tmp, DataSetFormatType.ItemDetail);
                dataSetFormater.SetPeriodFields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("period"), 0));
                dataSetFormater.SetCheckOut12Fields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("CheckOut12"), 0) == 1);

                // Only period is given as the month/day field here, unlike the detail builders,
                // which also pass day.
                dataSetFormater.SetMonthDayFields("period");
                dataSetFormater.SetHejiPosition("summary");
                dataSetFormater.SetBalanceFields(new string[] { "endtotal", "endqty", "endoutmoney" }, new string[] { "debittotal - lendtotal", "debitqty - lendqty", "wdebittotal - wlendtotal" });
                dataSetFormater.SetNeedCalcField("debittotal", "lendtotal", "debitqty", "lendqty", "wdebittotal", "wlendtotal");
                dataSetFormater.SetDefaultDirectionField("defaultdirection");
                dataSetFormater.SetDirectionField("direction");
                dataSetFormater.SetGroupFields("typeid");
                dataSetFormater.SetIniFlagField("iniflag");
                dataSetFormater.SetSortFields("iniflag;period");
                dataSetFormater.DoFormat();
                dataSetFormater.ResultDataSet.Columns.Add(new DataColumn()
                {
                    ColumnName = "endprice",
                    DataType = typeof(decimal),
                    Expression = "IIF(IIF(endqty=0,0,endtotal/endqty) < 0, -IIF(endqty=0,0,endtotal/endqty), IIF(endqty=0,0,endtotal/endqty))"
                });
                // Walks backwards over the formatted rows; rows whose summary is empty or DBNull
                // are marked deleted, and AcceptChanges at 454 removes them.
                for (int i = dataSetFormater.ResultDataSet.Rows.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(dataSetFormater.ResultDataSet.Rows[i]["summary"].ToString()))
                        dataSetFormater.ResultDataSet.Rows[i].Delete();
                }
                dataSetFormater.ResultDataSet.AcceptChanges();
                return dataSetFormater.ResultDataSet;
            }
        }

        /// <summary>
        /// 通用三栏账明细数据源
        /// </summary>
        /// <returns></returns>
        protected DataTable GeneralThreeColDetailDataSource(IHashObject param)
        {
            // Three-column detail for one account: like the three-column builder, but with month
            // and day columns and the opening row inserted at the top.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                var tmp = AssReportDAL.P_CW_AccountBook(dbHelper, param, "");
                tmp.Columns.Add(new DataColumn() { ColumnName = "direction", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "defaultdirection", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "month", DataType = typeof(string), Expression = "SUBSTRING(date,6,2)" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "day", DataType = typeof(string), Expression = "SUBSTRING(date,9,2)" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endtotal", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endqty", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endoutmoney", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "iniflag", DataType = typeof(int), DefaultValue = 1 });

                //期初余额
                IHashObject getBeginDataParam = new HashObject();
                getBeginDataParam["bookname"] = param["bookname"];
                getBeginDataParam["prm_select"] = param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D";
                getBeginDataParam["prm_atypeid"] = param.GetValue<string>("is_AtypeId", "");
                getBeginDataParam["prm_btypeid"] = param.GetValue<string>("is_BtypeId", "");
                getBeginDataParam["prm_etypeid"] = param.GetValue<string>("is_EtypeId", "");
                getBeginDataParam["prm_dtypeid"] = param.GetValue<string>("is_DtypeId", "");
                getBeginDataParam["prm_mtypeid"] = param.GetValue<string>("is_MtypeId", "");
                getBeginDataParam["prm_enddate"] = DateUtils.DateToStr(DateUtils.StrToDate(param["is_STime"].ToString()).Value.AddDays(-1));
                IHashObject returnBeginDataParam = AssReportDAL.GetBeginData(dbHelper, getBeginDataParam);
                DataTable dtCalcDirection = AssReportDAL.GetAtypeDirection();
                string calcDirection;
                DataRow[] foundAtype = dtCalcDirection.Select("typeid = '" + param.GetValue<string>("is_AtypeId", "") + "'");
                calcDirection = foundAtype.Length == 0 ? "d" : foundAtype[0]["direction"].ToString();
                tmp.BeginLoadData();
                DataRow dr = tmp.NewRow();
                // InsertAt 0 places the opening row first, so the date search below starts from
                // it.
                tmp.Rows.InsertAt(dr, 0);
                dr["summary"] = "期    初";
                // The opening row gets typeid "1", and movement rows keep the typeid returned by
                // P_CW_AccountBook, so grouping depends on those values.
                dr["typeid"] = "1";
                // Opening amounts are negated for an "l" account, for example qicqty 12 becomes
                // -12.
                dr["endtotal"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_qicyue"]) : returnBeginDataParam["@prm_qicyue"];
                dr["endqty"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_qicqty"]) : returnBeginDataParam["@prm_qicqty"];
                dr["endoutmoney"] = calcDirection == "l" ? -Convert.ToDouble(returnBeginDataParam["@prm_wqicyue"]) : returnBeginDataParam["@prm_wqicyue"];
                //期初余额修改
                dr["debittotal"] = returnBeginDataParam["@prm_ljdebit"];
                dr["lendtotal"] = returnBeginDataParam["@prm_ljlend"];
                dr["debitqty"] = returnBeginDataParam["@prm_ljdebitqty"];
                dr["lendqty"] = returnBeginDataParam["@prm_ljlendqty"];
                dr["wdebittotal"] = returnBeginDataParam["@prm_wljdebit"];
                dr["wlendtotal"] = returnBeginDataParam["@prm_wljlend"];


                if (tmp.Rows.Count > 0)
                {
                    string startdate = "";
                    // The first row is the opening row with an empty date, so the loop moves on to
                    // the first dated movement row.
                    for (int i = 0; i < tmp.Rows.Count; i++)
                    {
                        startdate = tmp.Rows[i]["date"].ToString();
                        if (!string.IsNullOrEmpty(startdate))
                        {
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(startdate))
                        startdate = param.GetValue<string>("is_STime");
                    var tmpHashObject = AssReportDAL.P_CW_GetCurrDateOccur(startdate, getBeginDataParam);
                    if (tmpHashObject != null)
                    {
                        dr["debittotal"] = tmpHashObject["@DebitTotal"];
                        dr["lendtotal"] = tmpHashObject["@LendTotal"];
                        dr["debitqty"] = tmpHashObject["@DebitQty"];
                        dr["lendqty"] = tmpHashObject["@LendQty"];
                        dr["wdebittotal"] = tmpHashObject["@WDebitTotal"];
                        dr["wlendtotal"] = tmpHashObject["@WLendTotal"];
                    }
                }
                // Every row, including the opening row, takes the account's direction as its
                // default direction.
                foreach (System.Data.DataRow item in tmp.Rows) item["defaultdirection"] = calcDirection;
                dr["iniflag"] = 0;
                // Period 0 for the opening row, combined with iniflag 0, gives it the lowest sort
                // keys under iniflag;period.
                dr["period"] = 0;
                tmp.AcceptChanges();
                tmp.EndLoadData();

                AccountDataSetFormater dataSetFormater = new AccountDataSetFormater(tmp, DataSetFormatType.DtypeDetail);
                dataSetFormater.SetPeriodFields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("period"), 0));
                dataSetFormater.SetCheckOut12Fields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("CheckOut12"), 0) == 1);

                dataSetFormater.SetDefaultDirectionField("defaultdirection");
                dataSetFormater.SetMonthDayFields("period");
                dataSetFormater.SetHejiPosition("summary");
                dataSetFormater.SetBalanceFields(new string[] { "endtotal", "endqty", "endoutmoney" }, new string[] { "debittotal - lendtotal", "debitqty - lendqty", "wdebittotal - wlendtotal" });
                dataSetFormater.SetNeedCalcField("debittotal", "lendtotal", "debitqty", "lendqty", "wdebittotal", "wlendtotal");
                dataSetFormater.SetDirectionField("direction");
                dataSetFormater.SetGroupFields("typeid");
                dataSetFormater.SetIniFlagField("iniflag");
                dataSetFormater.SetSortFields("iniflag;period");
                dataSetFormater.DoFormat();
                dataSetFormater.ResultDataSet.Columns.Add(new DataColumn()
                {
                    ColumnName = "endprice",
                    DataType = typeof(decimal),
                    Expression = "IIF(IIF(endqty=0,0,endtotal/endqty) < 0,-IIF(endqty=0,0,endtotal/endqty),IIF(endqty=0,0,endtotal/endqty))"
                });
                // Unlike the three-column builder, rows with an empty summary are not removed
                // here.
                return dataSetFormater.ResultDataSet;
            }
        }

        /// <summary>
        /// 通用多栏账数据源
        /// </summary>
        /// <returns></returns>
        protected DataTable GeneralMutilColDataSource(IHashObject param)
        {
            // Multi-column ledger: one debit and one lend column per child account, plus derived
            // totals and a per-child net column, all in one group.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The grid must already contain debit{usercode} and lend{usercode} columns for
                // each child account, because the loop below writes into them by name.
                DataTable tmp = AssReportDAL.GetSonColGridData(dbHelper, param);

                tmp.Columns.Add(new DataColumn() { ColumnName = "typeid", DataType = typeof(string), DefaultValue = "00000" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "direction", DataType = typeof(string), DefaultValue = string.Empty });
                tmp.Columns.Add(new DataColumn() { ColumnName = "month", DataType = typeof(string), Expression = "SUBSTRING(date,6,2)" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "day", DataType = typeof(string), Expression = "SUBSTRING(date,9,2)" });
                tmp.Columns.Add(new DataColumn() { ColumnName = "endtotal", DataType = typeof(decimal), DefaultValue = 0 });
                // Added here, so the grid query must not return columns with these names.
                tmp.Columns.Add(new DataColumn() { ColumnName = "debittotal", DataType = typeof(decimal), DefaultValue = 0 });
                tmp.Columns.Add(new DataColumn() { ColumnName = "lendtotal", DataType = typeof(decimal), DefaultValue = 0 });

                tmp.Columns.Add(new DataColumn() { ColumnName = "iniflag", DataType = typeof(int), DefaultValue = 1 });
                DataRow dr = tmp.NewRow();
                tmp.Rows.InsertAt(dr, 0);
                dr["number"] = "期初余额";
                // The opening row is inserted at index 0 and marked iniflag 0, so the total
                // rewrite at 656 leaves it untouched.
                dr["iniflag"] = 0;

                // ret true selects the parent-account variant of the select mode.
                IHashObject iniData = GetATypeIniData(dbHelper, param.GetValue<string>("is_AtypeId"), param, true);
                string direction = param["is_Direction"].ToString().ToLower();
                // is_Direction "d" maps to the debit column family; any other value maps to lend.
                string jieLending = direction == "d" ? "debit" : "lend";
                // A lend-direction parent shows its opening balance negated, so qicyue 300 gives
                // endtotal -300.
                dr["endtotal"] = jieLending == "lend" ? -Convert.ToDecimal(iniData["@prm_qicyue"]) : Convert.ToDecimal(iniData["@prm_qicyue"]);
                dr["debittotal"] = iniData["@prm_ljdebit"];
                dr["lendtotal"] = iniData["@prm_ljlend"];


                string startdate = "";
                if (tmp.Rows.Count > 0)
                {
                    for (int i = 0; i < tmp.Rows.Count; i++)
                    {
                        startdate = tmp.Rows[i]["date"].ToString();
                        if (!string.IsNullOrEmpty(startdate))
                        {
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(startdate))
                        startdate = param.GetValue<string>("is_STime");
                    // Same-day occurrence for the parent account replaces the cumulative debit and
                    // lend totals when available.
                    IHashObject CurrDateOccurData = GetMutilColDataCurrDateOccur(param.GetValue<string>("is_AtypeId"), startdate, param, true);
                    if (CurrDateOccurData != null)
                    {
                        dr["debittotal"] = CurrDateOccurData["@DebitTotal"];
                        dr["lendtotal"] = CurrDateOccurData["@LendTotal"];
                    }
                }
                // Used only when the parameters' own is_STime was empty, in which case the
                // page-level value is used instead.
                if (string.IsNullOrEmpty(startdate))
                    startdate = PageParams.GetValue<string>("is_STime");

                string autoD = "";
                string autoL = "";

                // ii_Orderidndx defaults to 0 and selects the set of child accounts shown as
                // columns.
                DataTable sonAtCol = AssReportDAL.GetSonColAtypes(dbHelper, param.GetValue<int>("ii_Orderidndx", 0));
                List<string> fieldList = new List<string>();
                fieldList.Add("debittotal");
                fieldList.Add("lendtotal");
                foreach (DataRow dr1 in sonAtCol.Rows)
                {
                    // ret false fetches the child's opening figures with the ordinary select mode.
                    IHashObject sonIniData = GetATypeIniData(dbHelper, dr1["typeid"].ToString(), param, false);
                    // The opening amount is positive when the child's direction matches the
                    // parent's, otherwise negated.
                    decimal amount = dr1["direction"].ToString().ToLower() == direction ? Convert.ToDecimal(sonIniData["@prm_qicyue"]) : -Convert.ToDecimal(sonIniData["@prm_qicyue"]);
                    if (tmp.Rows.Count > 0)
                    {
                        IHashObject CurrDateOccurData = GetMutilColDataCurrDateOccur(dr1["typeid"].ToString(), startdate, param, false);
                        if (CurrDateOccurData != null)
                        {
                            double debittotal = Func.ToTotal(CurrDateOccurData["@DebitTotal"]);
                            double lendtotal = Func.ToTotal(CurrDateOccurData["@LendTotal"]);
                            // When occurrence data exists it replaces the opening figure with a
                            // net in the child's own direction: a "d" child with debit 20 and lend
                            // 50 gives -30.
                            amount = Convert.ToDecimal(dr1["direction"].ToString().ToLower().Equals("d") ? debittotal - lendtotal : lendtotal - debittotal);
                        }
                    }
                    // Writes into the parent's column family. For a "d" parent with an "l" child
                    // and amount 30, debit{code} becomes -30 and lend{code} becomes 0.
                    dr[string.Format("{0}{1}", jieLending, dr1["usercode"].ToString())] = (dr1["direction"].ToString().ToLower().Equals(direction) ? 1 : -1) * amount;
                    dr[string.Format("{0}{1}", jieLending == "debit" ? "lend" : "debit", dr1["usercode"].ToString())] = 0;

                    // field_{code} is the child's net in the parent's direction, debit minus lend
                    // for a debit parent, and it is added to the fields the formatter totals.
                    tmp.Columns.Add(new DataColumn()
                    {
                        ColumnName = string.Format("field_{0}", dr1["usercode"].ToString()),
                        DataType = typeof(decimal),
                        Expression = jieLending == "debit" ? string.Format("debit{0}-lend{0}", dr1["usercode"].ToString()) : string.Format("lend{0}-debit{0}", dr1["usercode"].ToString())
                    });
                    fieldList.Add(string.Format("field_{0}", dr1["usercode"].ToString()));
                    // Builds sum expressions such as debitA+debitB; with no child accounts both
                    // stay empty, giving plain columns whose nulls become 0 at 668.
                    autoD = string.IsNullOrEmpty(autoD) ? string.Format("debit{0}", dr1["usercode"].ToString()) : autoD + "+" + string.Format("debit{0}", dr1["usercode"].ToString());
                    autoL = string.IsNullOrEmpty(autoL) ? string.Format("lend{0}", dr1["usercode"].ToString()) : autoL + "+" + string.Format("lend{0}", dr1["usercode"].ToString());
                }

                tmp.Columns.Add(new DataColumn() { ColumnName = "debittotal_auto", DataType = typeof(decimal), Expression = autoD });
                tmp.Columns.Add(new DataColumn() { ColumnName = "lendtotal_auto", DataType = typeof(decimal), Expression = autoL });

                // Non-opening rows take their debit and lend totals from the child sums, for
                // example debitA 10 plus debitB 5 gives debittotal 15. A null result, including
                // one caused by a null operand, becomes 0.
                foreach (DataRow item in tmp.Rows)
                {
                    if (item["iniflag"].ToString() == "0")
                    {
                        //期初的时候如果已经等于null，则变为0
                        if (item["debittotal"] == DBNull.Value) item["debittotal"] = 0;
                        if (item["lendtotal"] == DBNull.Value) item["lendtotal"] = 0;
                    }
                    else
                    {
                        //期初余额外的数据为null则把自动计算的值赋值给它
                        object value = item["debittotal_auto"];
                        item["debittotal"] = value == DBNull.Value ? 0 : value;
                        value = item["lendtotal_auto"];
                        item["lendtotal"] = value == DBNull.Value ? 0 : value;
                    }
                }
                tmp.AcceptChanges();

                AccountDataSetFormater dataSetFormater = new AccountDataSetFormater(tmp, DataSetFormatType.ItemClassMulti);
                dataSetFormater.SetPeriodFields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("period"), 0));
                dataSetFormater.SetCheckOut12Fields(BasicFun.StrToIntDef(CommonFunc.GetSysValue("CheckOut12"), 0) == 1);

                dataSetFormater.SetMonthDayFields("period", "day");
                dataSetFormater.SetHejiPosition("number");
                // Only the money balance is tracked: endtotal accumulates debittotal minus
                // lendtotal.
                dataSetFormater.SetBalanceFields(new string[] { "endtotal" }, new string[] { "debittotal - lendtotal" });
                // The formatter totals debittotal, lendtotal and every field_{code} column.
                dataSetFormater.SetNeedCalcField(fieldList.ToArray());
                dataSetFormater.SetDirectionField("direction");
                dataSetFormater.SetGroupFields("typeid");
                dataSetFormater.SetIniFlagField("iniflag");
                dataSetFormater.DoFormat();
                // Delete only marks the last formatted row; it is removed when AcceptChanges runs
                // at 691.
                dataSetFormater.ResultDataSet.Rows[dataSetFormater.ResultDataSet.Rows.Count - 1].Delete();
                // After formatting, the first row's debit and lend totals are reset to 0.
                dataSetFormater.ResultDataSet.Rows[0]["debittotal"] = 0;
                dataSetFormater.ResultDataSet.Rows[0]["lendtotal"] = 0;

                dataSetFormater.ResultDataSet.AcceptChanges();
                return dataSetFormater.ResultDataSet;
            }
        }


        /// <summary>
        /// 调用指定日期发生数的存储过程
        /// </summary>
        /// <param name="sDate"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject GetMutilColDataCurrDateOccur(string atypeId, string sDate, IHashObject param, bool ret)
        {
            // Opens its own DbHelper instead of reusing the caller's, and binds the current user's
            // id as @OperatorId.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@is_Mode", param.GetValue<string>("bookname", ""));
                // ret true selects the parent-account select-mode variant, the same switch as in
                // GetATypeIniData.
                if (ret)
                    dbHelper.AddParameter("@prm_select", param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DADLZ" : "ATYPECW_DDLZ");
                else
                    dbHelper.AddParameter("@prm_select", param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D");
                dbHelper.AddParameter("@AtypeId", atypeId);
                // ContainsKey checks stand in for defaults: a missing key is sent as an empty
                // string.
                dbHelper.AddParameter("@BtypeId", param.ContainsKey("is_BtypeId") ? param.GetValue<string>("is_BtypeId") : "");
                dbHelper.AddParameter("@EtypeId", param.ContainsKey("is_EtypeId") ? param.GetValue<string>("is_EtypeId") : "");
                dbHelper.AddParameter("@DtypeId", param.ContainsKey("is_DtypeId") ? param.GetValue<string>("is_DtypeId") : "");
                dbHelper.AddParameter("@MtypeId", param.ContainsKey("is_MtypeId") ? param.GetValue<string>("is_MtypeId") : "");
                dbHelper.AddParameter("@Date", sDate);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsCheckBase", 0);
                // The six in/out parameters start at 0.0 and are read back by name, such as
                // "@DebitTotal", from returnParams.
                dbHelper.AddInputOutputParameter("@DebitQty", 0.0);
                dbHelper.AddInputOutputParameter("@DebitTotal", 0.0);
                dbHelper.AddInputOutputParameter("@LendQty", 0.0);
                dbHelper.AddInputOutputParameter("@LendTotal", 0.0);
                dbHelper.AddInputOutputParameter("@WDebitTotal", 0.0);
                dbHelper.AddInputOutputParameter("@WLendTotal", 0.0);
                IHashObject returnParams = new HashObject();
                // P_CW_GetCurrDateOccur fills returnParams with the output values, which callers
                // read after checking for null.
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetCurrDateOccur", out returnParams);
                return returnParams;
            }
        }

        /// <summary>
        /// 取得指定核算类别的期初数（多栏账）
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="atypeId"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private IHashObject GetATypeIniData(DbHelper dbHelper, string atypeId, IHashObject param, bool ret)
        {
            // Builds the same parameter set as the inline opening queries in the other builders;
            // ret only changes prm_select.
            IHashObject getIniParam = new HashObject();
            getIniParam["bookname"] = param["bookname"];
            if (ret)
                getIniParam["prm_select"] = param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DADLZ" : "ATYPECW_DDLZ";
            else
                getIniParam["prm_select"] = param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D";
            getIniParam["prm_atypeid"] = atypeId;
            getIniParam["prm_btypeid"] = param.GetValue<string>("is_BtypeId", "");
            getIniParam["prm_etypeid"] = param.GetValue<string>("is_EtypeId", "");
            getIniParam["prm_dtypeid"] = param.GetValue<string>("is_DtypeId", "");
            getIniParam["prm_mtypeid"] = param.GetValue<string>("is_MtypeId", "");
            // As elsewhere, the opening balance runs to the day before is_STime, so that value
            // must parse.
            getIniParam["prm_enddate"] = DateUtils.DateToStr(DateUtils.StrToDate(param["is_STime"].ToString()).Value.AddDays(-1));
            return AssReportDAL.GetBeginData(dbHelper, getIniParam);
        }

        #region 权限控制单据功能号
        /// <summary>
        /// 子类要设置自己的报表功能号
        /// </summary>
        protected Int32 functionno = 0;


        #endregion
    }
}
