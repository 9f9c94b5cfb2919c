/*
 * Builds an employee detail ledger for one account subject. It loads the ledger rows, works out
 * which employees need an opening-balance row, fills each such row from the beginning-balance and
 * current-date-occurrence queries, and hands the combined table to AccountDataSetFormater, which
 * groups by employee, sorts, runs balances and totals. SetQueryParams tags the account type with
 * an M suffix before the query runs. Employees come from the single selected id or, when ALL is
 * chosen, from rows with nonzero amounts, from beginning balances and, when zero details are
 * requested, also from the ledger rows and a caller-supplied DetailList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 按科目查职员明细账服务
    /// </summary>
   public class AtypeEmployeeDetailService: AssReportParentService
    {
       public override void Initialize()
       {
           base.Initialize();
       }

       protected override void SetQueryParams()
       {
           base.SetQueryParams();
           // Appends M to the value the base just set, so 'A' becomes 'AM'; calling this twice
           // would append twice.
           this.PageParams["is_AccountType"] = this.PageParams["is_AccountType"].ToString() + "M";
       }
        
       //获取数据源
       [WebMethod]
       [NeedSyncProxy]
       public override DataTable GetDataSource(IHashObject param)
       {
           using (DbHelper dbHelper = AppUtils.CreateDBHelper())
           {
               // Base ledger rows with an empty filter code; each is given iniflag 1 below so real
               // entries sort after an employee's opening row, which has flag 0.
               DataTable dtSource01 = AssReportDAL.P_CW_AccountBook(dbHelper, param, "");

               // Extra columns used by the formatter; month and day are cut from the yyyy-MM-dd
               // date text with 1-based SUBSTRING, taking characters 6–7 and 9–10.
               dtSource01.Columns.Add("isBlank",typeof(bool));
               dtSource01.Columns.Add("direction",typeof(string));
               dtSource01.Columns.Add("defaultdirection", typeof(string));
               dtSource01.Columns.Add("month", typeof(string)).Expression = "SUBSTRING(date,6,2)";
               dtSource01.Columns.Add("day", typeof(string)).Expression = "SUBSTRING(date,9,2)";
               dtSource01.Columns.Add("endtotal", typeof(decimal));
               dtSource01.Columns.Add("endqty", typeof(decimal));
               dtSource01.Columns.Add("endoutmoney", typeof(decimal));
               DataColumn iniFlagColumn = dtSource01.Columns.Add("iniflag", typeof(int));

               bool showZeroDetail = ServerCommonLibrary.Common.AppUtils.ToBoolean(param["ShowZeroDetail"]);

               // Employee ids already present in the ledger, used only when zero-detail rows are
               // requested.
               List<string> typeIDArray = new List<string>();
               foreach(DataRow item in dtSource01.Rows)
               {
                   item["iniflag"] = 1;
                   string typeid = item["typeid"].ToString().Trim();
                   if (!string.IsNullOrEmpty(typeid))
                       typeIDArray.Add(typeid);
               }
               // BeginLoadData suspends notifications, index upkeep and constraints while opening
               // rows are added; EndLoadData below restores them.
               dtSource01.BeginLoadData();       
               DataTable dtDir = AssReportDAL.GetAtypeDirection();
               string atypeID = param.GetValue<string>("is_AtypeId", string.Empty);
               DataRow[] drDir = dtDir.Select("typeid = '" + atypeID + "'");
               // The subject's default balance direction; 'd' is assumed when the subject is not
               // found, and 'l' flips the sign of opening balances below.
               string def = (drDir.Length == 0 ? "d" : drDir[0]["direction"].ToString());

               List<string> allEtypeList = new List<string>();
               string xtypeid = param.GetValue<string>("is_Xtypeid", "ALL");
               // Missing, empty or ALL in any case means every employee with activity; any other
               // value yields exactly one opening row for that id.
               if (string.IsNullOrEmpty(xtypeid) || xtypeid.ToUpper().Equals("ALL"))
               {
                   DataTable dtSource = AssReportDAL.P_CW_AccountBook(dbHelper, param, "KX");
                   DataTable dtYue = AssReportDAL.GetDetailBeginningBalance(dbHelper, "KX", param);
                   // Keeps employees with any nonzero beginning or current amount, quantity or
                   // foreign amount, so inactive employees get no opening row unless zero details
                   // are shown.
                   DataRow[] dr1 = dtSource.Select("bDebitTTL<>0 or bDebitQty<>0 or bLendTTL<>0 or bLendQty<>0 or nDebitTTL<>0 or nDebitQty<>0 or nLendTTL<>0 or nLendQty<>0 or wbDebitTTL<>0 or wbLendTTL<>0 or WnDebitTTL<>0 or WnLendTTL<>0");
                   foreach (DataRow dr in dr1)
                   {
                       string typeid = dr["typeid"].ToString();
                       // The Contains check keeps each employee once, in first-seen order, across
                       // all the sources below.
                       if (!string.IsNullOrEmpty((typeid)) && !allEtypeList.Contains(typeid))
                           allEtypeList.Add(typeid);
                   }
                   for (int j = 0; j < dtYue.Rows.Count; j++)
                   {
                       string typeid = dtYue.Rows[j]["xtypeid"].ToString();
                       if (!string.IsNullOrEmpty((typeid)) && !allEtypeList.Contains(typeid))
                           allEtypeList.Add(typeid);
                   }
                   if (showZeroDetail)
                   {
                       for (int j = 0; j < typeIDArray.Count; j++)
                       {
                           string typeid = typeIDArray[j];
                           if (!string.IsNullOrEmpty((typeid)) && !allEtypeList.Contains(typeid))
                               allEtypeList.Add(typeid);
                       }
                       if (param.ContainsKey("DetailList") && param["DetailList"] != null)
                       {
                           // DetailList is read as an object array and each entry as a HashObject
                           // whose typeid is added.
                           foreach (var item in param["DetailList"] as object[])
                           {
                               IHashObject obj = item as HashObject;
                               string tyepid = obj.GetValue<string>("typeid");
                               if (!string.IsNullOrEmpty((tyepid)) && !allEtypeList.Contains(tyepid))
                                   allEtypeList.Add(tyepid);
                           }
                       }
                   }
               }
               else
               {
                   allEtypeList.Add(xtypeid);
               }
               // One opening row per employee: paramIni names the book, the subject, this employee
               // and the day before the start time, so GetBeginData returns the balance carried
               // in.
               for(int i = 0; i < allEtypeList.Count;i++)
               {
                   var etypeid = allEtypeList[i];
                   string usercode = BaseLocalData.GetEtypeUserCode(etypeid);
                   string fullname = BaseLocalData.GetEtypeFullName(etypeid);
                   IHashObject paramIni = new HashObject();
                   paramIni ["bookname"] =param["bookname"];
                   // ii_Account 0 selects ATYPECW_DA, any other value ATYPECW_D.
                   paramIni["prm_select"] = param.GetValue<int>("ii_Account") == 0 ? "ATYPECW_DA" : "ATYPECW_D";
                   paramIni["prm_atypeid"] = atypeID;
                   paramIni["prm_btypeid"] = string.Empty;
                   paramIni["prm_etypeid"] = etypeid;
                   paramIni["prm_dtypeid"] = string.Empty;
                   paramIni["prm_mtypeid"] = string.Empty;
                   // One day before the start, so a start on the 1st of a month gives the last day
                   // of the previous month.
                   paramIni["prm_enddate"] = Carpa.Common.DateUtils.DateToStr(Carpa.Common.DateUtils.StrToDate(param["is_STime"].ToString()).Value.AddDays(-1));
                        
                   IHashObject iniParams = AssReportDAL.GetBeginData(dbHelper, paramIni);

                   DataRow iniDataRow = dtSource01.NewRow();
                  
                   // Added before its fields are filled; it is edited in place and is also visited
                   // by the search loop below.
                   dtSource01.Rows.Add(iniDataRow);
                   iniDataRow["summary"] = fullname + "  " + "期    初";
                   // With default direction 'l' the three balances are negated, so a returned 500
                   // is stored as -500; otherwise they are stored as returned.
                   iniDataRow["endtotal"] = def == "l" ? -Convert.ToDouble(iniParams ["@prm_qicyue"]) : iniParams["@prm_qicyue"];
                   iniDataRow["endqty"] = def == "l" ? -Convert.ToDouble(iniParams["@prm_qicqty"]) : iniParams["@prm_qicqty"];
                   iniDataRow["endoutmoney"] = def == "l" ? -Convert.ToDouble(iniParams["@prm_wqicyue"]) : iniParams["@prm_wqicyue"];
                   // Accumulated debit and credit figures, replaced below when the current-date
                   // occurrence query returns a result.
                   iniDataRow["debittotal"] = iniParams["@prm_ljdebit"];
                   iniDataRow["lendtotal"] = iniParams["@prm_ljlend"];
                   iniDataRow["debitqty"] = iniParams["@prm_ljdebitqty"];
                   iniDataRow["lendqty"] = iniParams["@prm_ljlendqty"];
                   iniDataRow["wdebittotal"] = iniParams["@prm_wljdebit"];
                   iniDataRow["wlendtotal"] = iniParams["@prm_wljlend"];
                   
                   if (dtSource01.Rows.Count > 0)
                   {
                       string strTemp = "";
                       // Takes the date of the first dated row whose employee id is a prefix of
                       // this employee's id or has it as a prefix; for 0001 the ids 00 and 000105
                       // both match. An empty id counts as a prefix of any id, and undated matches
                       // are passed over.
                       for (int j = 0; j < dtSource01.Rows.Count; j++)
                       {
                           string typeID = dtSource01.Rows[j]["etypeid"].ToString();
                           typeID = string.IsNullOrEmpty(typeID) ? "" : typeID;
                           bool isSub = false;
                           if (typeID.Length < etypeid.Length)
                               isSub = typeID.Equals(etypeid.Substring(0, typeID.Length));
                           else
                               isSub = etypeid.Equals(typeID.Substring(0, etypeid.Length));
                           if (((!string.IsNullOrEmpty(etypeid)) && (isSub)))
                           {
                               strTemp = dtSource01.Rows[j]["date"].ToString();
                               
                               if (!string.IsNullOrEmpty(strTemp))
                               {
                                   break;
                               }
                           }
                       }
                       // With no dated matching row the report start time is used.
                       if (string.IsNullOrEmpty(strTemp))
                           strTemp = param.GetValue<string>("is_STime");
                       IHashObject dutOccurParam = AssReportDAL.P_CW_GetCurrDateOccur(strTemp, paramIni);
                       if (dutOccurParam != null)
                       {
                           iniDataRow["debittotal"] = dutOccurParam["@DebitTotal"];
                           iniDataRow["lendtotal"] = dutOccurParam["@LendTotal"];
                           iniDataRow["debitqty"] = dutOccurParam["@DebitQty"];
                           iniDataRow["lendqty"] = dutOccurParam["@LendQty"];
                           iniDataRow["wdebittotal"] = dutOccurParam["@WDebitTotal"];
                           iniDataRow["wlendtotal"] = dutOccurParam["@WLendTotal"];
                       }
                   }
                   // Flag 0 marks the opening row, which sorts before the flag-1 ledger rows of
                   // the same employee.
                   iniDataRow["iniflag"] = 0;
                   iniDataRow["typeid"] = etypeid;
                   iniDataRow["usercode"] = usercode;
                   iniDataRow["fullname"] = fullname;
               }
               // Every row, ledger and opening alike, carries the subject's default direction for
               // the formatter.
               foreach (DataRow item in dtSource01.Rows)
               {
                   item["defaultdirection"] = def;
               }
               // Commits all added and edited rows as unchanged before the formatter reads the
               // table.
               dtSource01.AcceptChanges();
               dtSource01.EndLoadData();

               AccountDataSetFormater formater = new AccountDataSetFormater(dtSource01, DataSetFormatType.DtypeDetail);
               // Period and CheckOut12 settings come from system values, with 0 as the default;
               // CheckOut12 is on only when it equals 1.
               formater.SetPeriodFields(ServerCommonLibrary.Common.BasicFun.StrToIntDef(ServerCommonLibrary.Common.CommonFunc.GetSysValue("period"), 0));
               formater.SetCheckOut12Fields(ServerCommonLibrary.Common.BasicFun.StrToIntDef(ServerCommonLibrary.Common.CommonFunc.GetSysValue("CheckOut12"), 0) == 1);
               formater.SetMonthDayFields("period", "day");
               formater.SetHejiPosition("summary");
               // Each balance column pairs with the expression at the same position: endtotal runs
               // from debittotal - lendtotal, and likewise for quantity and foreign amount.
               formater.SetBalanceFields(new string[] { "endtotal", "endqty", "endoutmoney" }, new string[] { "debittotal - lendtotal", "debitqty - lendqty", "wdebittotal - wlendtotal" });
               formater.SetNeedCalcField(new string[]{ "debittotal", "lendtotal", "debitqty", "lendqty", "wdebittotal", "wlendtotal"});
               formater.SetDirectionField("direction");
               formater.SetDefaultDirectionField("defaultdirection");
               formater.SetHejiDisplayFields("usercode", "fullname");
               formater.SetGroupFields("typeid");
               formater.SetIniFlagField("iniflag");
               // Sorting by typeid then iniflag puts each employee's opening row first, followed
               // by entries in period and day order.
               formater.SetSortFields("typeid;iniflag;period;day");
               formater.DoFormat();
               // Unit price is the absolute value of endtotal/endqty, or 0 when endqty is 0;
               // endtotal -300 with endqty 20 gives 15.
               formater.ResultDataSet.Columns.Add("endprice", typeof(decimal), "IIF(IIF(endqty=0,0,endtotal/endqty) < 0, -IIF(endqty=0,0,endtotal/endqty), IIF(endqty=0,0,endtotal/endqty))");
               return formater.ResultDataSet;
           }
       }
    }
}
