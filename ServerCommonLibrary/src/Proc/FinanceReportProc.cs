/*
 * Wraps the finance reporting stored procedures and one account query for the server layer. Each
 * static method creates its own DbHelper through AppUtils.CreateDBHelper inside a using block and
 * copies values from a caller-supplied hash object into named parameters. Where the procedure
 * takes an operator, it adds the current user's id, then runs one stored procedure or query and
 * returns a DataTable, a collection of output parameters, or nothing. The methods share no fields,
 * so calls are independent and may come in any order, and each helper is disposed when its method
 * returns or throws. VoucherSearch is the one method that combines two results, filling a name
 * column of the procedure rows with account paths read through GetATypeList.
 */
using System;
using Galbenia.Web.Script;
using System.Data;
using System.Data.SqlClient;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// 账簿查询
    /// </summary>
    public class FinanceReportProc
    {
        /// <summary>
        /// 账簿查询
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable TallyBook(HashObject hs)
        {
            // The using block disposes the helper when the method leaves, whether by the return
            // below or by an exception from parameter reading or execution.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Dates are passed through as the strings the caller supplied, and no parsing
                // happens here. Voucher type and number range are read as ints without a fallback
                // value, unlike ForeignId below, which falls back to 0.
                dbHelper.AddParameter("@prm_STime", hs.GetValue<string>("beginDate"));
                dbHelper.AddParameter("@prm_ETime", hs.GetValue<string>("endDate"));
                dbHelper.AddParameter("@Prm_CountType", hs.GetValue<int>("voucherType"));
                dbHelper.AddParameter("@Prm_SNumber", hs.GetValue<int>("beginVoucherNumber"));
                dbHelper.AddParameter("@Prm_ENumber", hs.GetValue<int>("endVoucherNumber"));
                // The summary flag is forwarded as the raw string under "is_SummFlat". Any
                // interpretation of its value is left to the procedure.
                dbHelper.AddParameter("@prm_SummFlat", hs.GetValue<string>("is_SummFlat"));
                dbHelper.AddParameter("@ForeignId", hs.GetValue<int>("ForeignId",0));
                // SortVoucherType is optional. When the key is present its value goes through
                // AppUtils.ToInt32, which accepts whatever type the caller stored. When the key is
                // absent, 0 is sent, so the procedure always receives this parameter.
                if (hs.ContainsKey("SortVoucherType"))
                    dbHelper.AddParameter("@SortVoucherType", AppUtils.ToInt32(hs["SortVoucherType"]));
                else
                    dbHelper.AddParameter("@SortVoucherType", 0);
                // The operator id comes from the current user on the server side, not from the
                // hash, so callers cannot choose it.
                dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_VchOrderAccount");
            }
        }
        /// <summary>
        /// 凭证查询
        /// </summary>
        /// <returns></returns>
        public static DataTable VoucherSearch(HashObject hs,out int lReturn)
        {
            // Takes the same date, voucher-type and number-range inputs as TallyBook but no
            // summary flag. The procedure's return value is also handed back through lReturn.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@prm_STime", hs.GetValue<string>("beginDate"));
                dbHelper.AddParameter("@prm_ETime", hs.GetValue<string>("endDate"));
                dbHelper.AddParameter("@Prm_CountType", hs.GetValue<int>("voucherType"));
                dbHelper.AddParameter("@Prm_SNumber", hs.GetValue<int>("beginVoucherNumber"));
                dbHelper.AddParameter("@Prm_ENumber", hs.GetValue<int>("endVoucherNumber"));
                // Same optional-key rule as in TallyBook: a missing SortVoucherType becomes 0.
                if (hs.ContainsKey("SortVoucherType"))
                    dbHelper.AddParameter("@SortVoucherType", AppUtils.ToInt32(hs["SortVoucherType"]));
                else
                    dbHelper.AddParameter("@SortVoucherType", 0);
                dbHelper.AddParameter("@ForeignId", hs.GetValue<int>("ForeignId",0));
                dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                // lReturn is assigned here from the procedure's return value before the rows are
                // post-processed. The caller therefore gets it even when the table is empty.
                DataTable tb= dbHelper.ExecuteProcedureAndReturnValue("P_CW_VoucherSearch",out lReturn);
                // GetATypeList opens a second helper of its own while this one is still inside its
                // using block. It returns every account above level 1 together with its full path
                // name.
                DataTable resultDaT= GetATypeList();
                // Every voucher row is matched to the account list by id. With N rows this runs N
                // Select scans over the list.
                foreach (DataRow row in tb.Rows)
                {
                    // Builds a filter expression from the row's atypeid, for example atypeid 0101
                    // gives typeid = '0101'. The match is exact on the typeid column.
                    DataRow[] rs_father = resultDaT.Select((string.Format("typeid = '{0}'", row["atypeid"].ToString())));
                    // Takes the path from the first match, or an empty string when none is found.
                    // Accounts at level 1 are excluded by GetATypeList, so vouchers posted to them
                    // always get an empty name. Writing to "fullname" requires the procedure's
                    // result to already contain such a column.
                    row["fullname"] = rs_father.Length > 0 ? rs_father[0]["afullname"].ToString() : string.Empty;
                }
                // The table is the procedure's own table with the fullname column overwritten. No
                // new table is built.
                return tb;
            }
        }

        /// <summary>
        /// Reads account rows from atypecw whose leveal is greater than 1, ordered by level.
        /// AFullName is produced by dbo.fn_CW_AtypePath with "-&gt;" as the separator between
        /// levels. VoucherSearch depends on the typeid and AFullName columns of this result.
        /// </summary>
        public static DataTable GetATypeList()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The query has no parameters, and the result is the same for every caller and
                // user.
                DataTable dt = dbHelper.ExecuteSQL("SELECT typeid,leveal,Rec,FullName,ParRec,dbo.fn_CW_AtypePath(typeid,'->') AS AFullName FROM atypecw WHERE leveal > 1 order by leveal");
                return dt;
            }
        }
        /// <summary>
        /// 取当前账套期数
        /// </summary>
        /// <returns></returns>
        public static int GetPeriod()
        {
            // Asks the generic system-value procedure for the entry named "period". This gives the
            // same result as calling GetSysValue("period").
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The name selects which system value the procedure writes into @szReturn.
                dbHelper.AddParameter("@szName", "period");
                // @szReturn is declared as input-output and seeded with an empty string. The
                // procedure's answer comes back through this parameter, not through a result set.
                dbHelper.AddInputOutputParameter("@szReturn", "");
                IHashObject obj;
                // The output parameters come back as a hash keyed by parameter name, including the
                // "@" prefix, which is why the next line reads "@szReturn".
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_GetSysValue", out obj);
                // The returned string is converted to int by GetValue. A value that is not numeric
                // therefore depends on how GetValue converts.
                return obj.GetValue<int>("@szReturn");
            }
        }
        /// <summary>
        /// General form of GetPeriod: reads any named system value through P_GBL_GetSysValue and
        /// returns it as an int. It suits only values the procedure stores as integers.
        /// </summary>
        public static int GetSysValue(string subname)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szName", subname);
                // Same input-output seeding as in GetPeriod. The answer is read back under the
                // "@szReturn" key.
                dbHelper.AddInputOutputParameter("@szReturn", "");
                IHashObject obj;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_GetSysValue", out obj);
                return obj.GetValue<int>("@szReturn");
            }
        }
        /// <summary>
        /// 取会计期间的起止日期
        /// </summary>
        /// <param name="Period">现在的账套期数</param>
        /// <returns></returns>
        public static IHashObject GetPeriodDate(int Period)
        {
            // Passes mode 3 together with the period, which is sent as an input-output value, and
            // two empty date strings for the procedure to fill.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@lMode", 3);
                // @lPeriod is also declared as input-output, so the returned collection carries a
                // period value next to the two dates.
                dbHelper.AddInputOutputParameter("@lPeriod", Period);
                dbHelper.AddInputOutputParameter("@szBeginDate", "");
                dbHelper.AddInputOutputParameter("@szEndDate", "");
                IHashObject obj;
                // The whole output-parameter collection is returned unchanged. Callers pick the
                // begin and end dates out of it by parameter name.
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_GetPeriodOrDate", out obj);
                return obj;
            }
        }
        public static DataTable AtypeSelect(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@prm_Mode", param.GetValue<int>("@prm_Mode"));
                dbHelper.AddParameter("@prm_Parid", param.GetValue<string>("@prm_Parid"));
                dbHelper.AddParameter("@prm_FiltStr", param.GetValue<string>("@prm_FiltStr"));
                // The user-code range is optional. Missing bounds are sent as empty strings.
                dbHelper.AddParameter("@BeginUserCode", param.GetValue<string>("BeginUserCode", ""));
                dbHelper.AddParameter("@EndUserCode", param.GetValue<string>("EndUserCode", ""));
                dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                // The result set of P_CW_AtypeSelect is returned as is, with no post-processing.
                return dbHelper.ExecuteProcedure("P_CW_AtypeSelect");
            }
        }
        /// <summary>
        /// Reads saved account-book settings through P_CW_OperatMyAccountBook and returns its
        /// result set. The parameter list is identical to OperatMyAccountBook, because both methods
        /// call the same procedure, so a parameter added to one must be added to the other.
        /// </summary>
        public static DataTable GetMyAccountBook(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The mode comes from the "as_mode" key and is passed as a string. What each mode
                // value means is decided inside the procedure.
                dbHelper.AddParameter("@prm_Mode", param.GetValue<string>("as_mode"));
                dbHelper.AddParameter("@prm_Summary", param.GetValue<string>("prm_Summary"));
                // @prm_Etypeid carries the current user's id, so saved books are scoped to the
                // caller, not to a value in the hash.
                dbHelper.AddParameter("@prm_Etypeid", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                // "bookname" feeds the module-name parameter, while "ls_BookName" feeds the
                // book-name parameter. The key names do not match the parameter names.
                dbHelper.AddParameter("@prm_ModuleName", param.GetValue<string>("bookname"));
                dbHelper.AddParameter("@prm_BookName", param.GetValue<string>("ls_BookName"));
                // There are twenty-one fixed condition slots, condition01 through condition21.
                // Each missing slot is sent as an empty string, so the procedure always gets all
                // of them.
                dbHelper.AddParameter("@prm_Condition01", param.GetValue<string>("condition01", ""));
                dbHelper.AddParameter("@prm_Condition02", param.GetValue<string>("condition02", ""));
                dbHelper.AddParameter("@prm_Condition03", param.GetValue<string>("condition03", ""));
                dbHelper.AddParameter("@prm_Condition04", param.GetValue<string>("condition04", ""));
                dbHelper.AddParameter("@prm_Condition05", param.GetValue<string>("condition05", ""));
                dbHelper.AddParameter("@prm_Condition06", param.GetValue<string>("condition06", ""));
                dbHelper.AddParameter("@prm_Condition07", param.GetValue<string>("condition07", ""));
                dbHelper.AddParameter("@prm_Condition08", param.GetValue<string>("condition08", ""));
                dbHelper.AddParameter("@prm_Condition09", param.GetValue<string>("condition09", ""));
                dbHelper.AddParameter("@prm_Condition10", param.GetValue<string>("condition10", ""));
                dbHelper.AddParameter("@prm_Condition11", param.GetValue<string>("condition11", ""));
                dbHelper.AddParameter("@prm_Condition12", param.GetValue<string>("condition12", ""));
                dbHelper.AddParameter("@prm_Condition13", param.GetValue<string>("condition13", ""));
                dbHelper.AddParameter("@prm_Condition14", param.GetValue<string>("condition14", ""));
                dbHelper.AddParameter("@prm_Condition15", param.GetValue<string>("condition15", ""));
                dbHelper.AddParameter("@prm_Condition16", param.GetValue<string>("condition16", ""));
                dbHelper.AddParameter("@prm_Condition17", param.GetValue<string>("condition17", ""));
                dbHelper.AddParameter("@prm_Condition18", param.GetValue<string>("condition18", ""));
                dbHelper.AddParameter("@prm_Condition19", param.GetValue<string>("condition19", ""));
                dbHelper.AddParameter("@prm_Condition20", param.GetValue<string>("condition20", ""));
                dbHelper.AddParameter("@prm_Condition21", param.GetValue<string>("condition21", ""));

                // The procedure reports failure through these two input-output parameters, seeded
                // with 0 and an empty message.
                dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");
                IHashObject hso;
                // The result table and the output parameters come back from the same call. The
                // outputs are checked only after the call returns.
                DataTable result= dbHelper.ExecuteProcedureAndOutputParameter("P_CW_OperatMyAccountBook", out hso);
                // A negative @prm_AppCode counts as an error, and its message is handed to
                // CommonFunc.CheckError. Zero or a positive value, or a missing code that defaults
                // to 0, passes the check.
                CommonFunc.CheckError(hso.GetValue<int>("@prm_AppCode", 0) < 0, hso.GetValue<string>("@prm_ErrorMsg"));
                return result;
            }
        }
        /// <summary>
        /// Sends the same parameter set as GetMyAccountBook but expects no result table. This
        /// version is used for operations whose effect is inside the database, with the mode chosen
        /// by "as_mode".
        /// </summary>
        public static void OperatMyAccountBook(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@prm_Mode", param.GetValue<string>("as_mode"));
                dbHelper.AddParameter("@prm_Summary", param.GetValue<string>("prm_Summary"));
                // The current user id again identifies whose book is operated on.
                dbHelper.AddParameter("@prm_Etypeid", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@prm_ModuleName", param.GetValue<string>("bookname"));
                dbHelper.AddParameter("@prm_BookName", param.GetValue<string>("ls_BookName"));
                // The same twenty-one optional condition slots are sent, with empty-string
                // defaults.
                dbHelper.AddParameter("@prm_Condition01", param.GetValue<string>("condition01", ""));
                dbHelper.AddParameter("@prm_Condition02", param.GetValue<string>("condition02", ""));
                dbHelper.AddParameter("@prm_Condition03", param.GetValue<string>("condition03", ""));
                dbHelper.AddParameter("@prm_Condition04", param.GetValue<string>("condition04", ""));
                dbHelper.AddParameter("@prm_Condition05", param.GetValue<string>("condition05", ""));
                dbHelper.AddParameter("@prm_Condition06", param.GetValue<string>("condition06", ""));
                dbHelper.AddParameter("@prm_Condition07", param.GetValue<string>("condition07", ""));
                dbHelper.AddParameter("@prm_Condition08", param.GetValue<string>("condition08", ""));
                dbHelper.AddParameter("@prm_Condition09", param.GetValue<string>("condition09", ""));
                dbHelper.AddParameter("@prm_Condition10", param.GetValue<string>("condition10", ""));
                dbHelper.AddParameter("@prm_Condition11", param.GetValue<string>("condition11", ""));
                dbHelper.AddParameter("@prm_Condition12", param.GetValue<string>("condition12", ""));
                dbHelper.AddParameter("@prm_Condition13", param.GetValue<string>("condition13", ""));
                dbHelper.AddParameter("@prm_Condition14", param.GetValue<string>("condition14", ""));
                dbHelper.AddParameter("@prm_Condition15", param.GetValue<string>("condition15", ""));
                dbHelper.AddParameter("@prm_Condition16", param.GetValue<string>("condition16", ""));
                dbHelper.AddParameter("@prm_Condition17", param.GetValue<string>("condition17", ""));
                dbHelper.AddParameter("@prm_Condition18", param.GetValue<string>("condition18", ""));
                dbHelper.AddParameter("@prm_Condition19", param.GetValue<string>("condition19", ""));
                dbHelper.AddParameter("@prm_Condition20", param.GetValue<string>("condition20", ""));
                dbHelper.AddParameter("@prm_Condition21", param.GetValue<string>("condition21", ""));

                // Failure is reported through the same code and message pair as in
                // GetMyAccountBook.
                dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");
                IHashObject hso;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_OperatMyAccountBook", out hso);
                // The error rule matches GetMyAccountBook: only a negative code triggers
                // CheckError.
                CommonFunc.CheckError(hso.GetValue<int>("@prm_AppCode", 0) < 0, hso.GetValue<string>("@prm_ErrorMsg"));
            }
        }
        /// <summary>
        /// Builds the parameters for the subject daybook. cMode decides where the department id and
        /// the extra type ids come from.
        /// </summary>
        public static DataTable P_CW_GetSubjectDiary(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // cMode has no default and is read again twice below with Equals, so the key is
                // expected in every call.
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@OperateID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@SAtypeId", param.GetValue<string>("SAtypeId"));
                dbHelper.AddParameter("@EAtypeId", param.GetValue<string>("EAtypeId"));
                // string.Equals is ordinal and case-sensitive, so only an uppercase "D" selects
                // department mode. A lowercase "d" takes the else branch.
                if (param.GetValue<string>("cMode").Equals("D"))
                    dbHelper.AddParameter("@DepartmentId", param.GetValue<string>("DtypeId",""));//按部门
                else
                    dbHelper.AddParameter("@DepartmentId", param.GetValue<string>("DepartmentId","00000"));
                // The time-mode flag and the period range default to 0, while the date range has
                // no default. Both forms are always sent, and the procedure decides which range
                // applies.
                dbHelper.AddParameter("@lTimeMode", param.GetValue<int>("lTimeMode",0));
                dbHelper.AddParameter("@StartPeriod", param.GetValue<int>("StartPeriod",0));
                dbHelper.AddParameter("@endPeriod", param.GetValue<int>("endPeriod",0));
                dbHelper.AddParameter("@StartDate", param.GetValue<string>("beginDate"));
                dbHelper.AddParameter("@endDate", param.GetValue<string>("endDate"));
                // The display and filter flags all fall back to 0 when absent.
                dbHelper.AddParameter("@lAccounte", param.GetValue<int>("lAccounte", 0));
                dbHelper.AddParameter("@lOther", param.GetValue<int>("lOther", 0));
                dbHelper.AddParameter("@lVisable", param.GetValue<int>("lVisable", 0));
                dbHelper.AddParameter("@lFs", param.GetValue<int>("lFs", 0));
                dbHelper.AddParameter("@lSealUpKeep", param.GetValue<int>("lSealUpKeep", 0));
                dbHelper.AddParameter("@IsMerge", param.GetValue<int>("IsMerge", 0));
                dbHelper.AddParameter("@ForeignId", param.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@ShowType", param.GetValue<int>("ShowType", 0));
                // The business, employee and material type filters are only read in department
                // mode. The ContainsKey test plus the default both yield an empty string for a
                // missing key.
                if (param.GetValue<string>("cMode").Equals("D"))
                {
                    dbHelper.AddParameter("@BtypeId", param.ContainsKey("BtypeId") ? param.GetValue<string>("BtypeId", "") : "");
                    dbHelper.AddParameter("@EtypeId", param.ContainsKey("EtypeId") ? param.GetValue<string>("EtypeId", "") : "");
                    dbHelper.AddParameter("@MtypeId", param.ContainsKey("MtypeId") ? param.GetValue<string>("MtypeId", "") : "");
                }
                else
                {
                    // In every other mode all three filters are forced to empty strings, so stray
                    // values in param are ignored.
                    dbHelper.AddParameter("@BtypeId", "");
                    dbHelper.AddParameter("@EtypeId", "");
                    dbHelper.AddParameter("@MtypeId", "");
                }
                return dbHelper.ExecuteProcedure("P_CW_GetSubjectDiary");
            }
        }

        /// <summary>
        /// Passes the ledger query's range and flag inputs straight through. String bounds default
        /// to "" and numeric ones to 0.
        /// </summary>
        public static DataTable P_CW_GetAccountLedger(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@OperateID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@szAtypeid", param.GetValue<string>("szAtypeid", ""));
                dbHelper.AddParameter("@lSAtype", param.GetValue<string>("lSAtype", ""));
                dbHelper.AddParameter("@lEAtype", param.GetValue<string>("lEAtype", ""));
                dbHelper.AddParameter("@lSClass", param.GetValue<int>("lSClass", 0));
                dbHelper.AddParameter("@lEClass", param.GetValue<int>("lEClass", 0));
                dbHelper.AddParameter("@lLast", param.GetValue<int>("lLast", 0));
                // The period range is read from "beginPeriod" and "endPeriod", and its parameters
                // are named SPeriod and EPeriod. The key names differ from the parameter names.
                dbHelper.AddParameter("@SPeriod", param.GetValue<int>("beginPeriod",0));
                dbHelper.AddParameter("@EPeriod", param.GetValue<int>("endPeriod",0));
                dbHelper.AddParameter("@ForeignId", param.GetValue<int>("ForeignId",0));
                dbHelper.AddParameter("@Account", param.GetValue<int>("Account", 0));
                dbHelper.AddParameter("@GridType", param.GetValue<int>("GridType", 0));
                dbHelper.AddParameter("@NoFs", param.GetValue<int>("NoFs", 0));
                dbHelper.AddParameter("@Nodata", param.GetValue<int>("Nodata", 0));
                return dbHelper.ExecuteProcedure("P_CW_GetAccountLedger");
            }
        }

        /// <summary>
        /// Computes one date's occurrence figures for an account. The running debit and credit
        /// totals are passed in and the updated values come back as output parameters.
        /// </summary>
        public static IHashObject P_CW_GetCurrDateOccur(string sDate,IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The mode is always sent as an empty string, so callers cannot choose it.
                dbHelper.AddParameter("@is_Mode", "");
                dbHelper.AddParameter("@prm_select", param.GetValue<string>("prm_select"));
                dbHelper.AddParameter("@AtypeId", param.GetValue<string>("prm_atypeid"));
                // Each of the four optional type filters becomes "" when its key is missing.
                dbHelper.AddParameter("@BtypeId", param.ContainsKey("BtypeId") ? param.GetValue<string>("BtypeId") : "");
                dbHelper.AddParameter("@EtypeId", param.ContainsKey("EtypeId") ? param.GetValue<string>("EtypeId") : "");
                dbHelper.AddParameter("@DtypeId", param.ContainsKey("DtypeId") ? param.GetValue<string>("DtypeId") : "");
                dbHelper.AddParameter("@MtypeId", param.ContainsKey("MtypeId") ? param.GetValue<string>("MtypeId") : "");
                dbHelper.AddParameter("@Date", sDate);
                dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                // IsCheckBase becomes 1 when the key exists and its value is "true" in any letter
                // case, or when AppUtils.ToBoolean accepts it. Otherwise it is 0. For example,
                // "True" gives "TRUE" after ToUpper and so 1, and a missing key gives 0.
                if (param.ContainsKey("IsCheckBase") && (param.GetValue<string>("IsCheckBase").ToUpper().Equals("TRUE") || AppUtils.ToBoolean(param.GetValue<string>("IsCheckBase"))))
                    dbHelper.AddParameter("@IsCheckBase", 1);
                else
                    dbHelper.AddParameter("@IsCheckBase", 0);
                // The six running totals are seeded from the caller's keys, such as ljdebitqty for
                // DebitQty and wljlend for WLendTotal. Missing keys start at 0.
                dbHelper.AddInputOutputParameter("@DebitQty", param.GetValue<double>("ljdebitqty", 0));
                dbHelper.AddInputOutputParameter("@DebitTotal", param.GetValue<double>("ljdebit", 0));
                dbHelper.AddInputOutputParameter("@LendQty", param.GetValue<double>("ljlendqty", 0));
                dbHelper.AddInputOutputParameter("@LendTotal", param.GetValue<double>("ljlend", 0));
                dbHelper.AddInputOutputParameter("@WDebitTotal", param.GetValue<double>("wljdebit", 0));
                dbHelper.AddInputOutputParameter("@WLendTotal", param.GetValue<double>("wljlend", 0));
                IHashObject outParams;
                // The output hash is keyed by procedure parameter names such as "@DebitTotal", not
                // by the input keys. A caller that chains dates must map them back itself.
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetCurrDateOccur", out outParams);
                return outParams;
            }
        }
        /// <summary>
        /// 查询当期合计信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_CW_GetCurrentTotal(IHashObject param)
        {
            // Fetches period totals for an account, seeding nine input-output figures from param.
            // The updated figures are returned as output parameters.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@is_Mode", "");
                dbHelper.AddParameter("@prm_select", param.GetValue<string>("prm_select"));
                dbHelper.AddParameter("@prm_atypeid", param.GetValue<string>("prm_atypeid"));
                // The type filters follow the same rule as in P_CW_GetCurrDateOccur: a missing key
                // is sent as "".
                dbHelper.AddParameter("@prm_btypeid", param.ContainsKey("BtypeId") ? param.GetValue<string>("BtypeId") : "");
                dbHelper.AddParameter("@prm_etypeid", param.ContainsKey("EtypeId") ? param.GetValue<string>("EtypeId") : "");
                dbHelper.AddParameter("@prm_dtypeid", param.ContainsKey("DtypeId") ? param.GetValue<string>("DtypeId") : "");
                dbHelper.AddParameter("@prm_mtypeid", param.ContainsKey("MtypeId") ? param.GetValue<string>("MtypeId") : "");
                dbHelper.AddParameter("@prm_enddate", param.GetValue<string>("prm_enddate"));
                dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                // Unlike P_CW_GetCurrDateOccur, IsCheckBase is sent here as the raw string,
                // without conversion to 0 or 1.
                dbHelper.AddParameter("@IsCheckBase", param.GetValue<string>("IsCheckBase"));
                // Opening quantity and balance, running debit and credit figures, and the three
                // w-prefixed totals all start from param or from 0.
                dbHelper.AddInputOutputParameter("@prm_qicqty", param.GetValue<double>("qicqty",0));
                dbHelper.AddInputOutputParameter("@prm_qicyue", param.GetValue<double>("qicyue", 0));
                dbHelper.AddInputOutputParameter("@prm_ljdebitqty", param.GetValue<double>("ljdebitqty", 0));
                dbHelper.AddInputOutputParameter("@prm_ljdebit", param.GetValue<double>("ljdebit", 0));
                dbHelper.AddInputOutputParameter("@prm_ljlendqty", param.GetValue<double>("ljlendqty", 0));
                dbHelper.AddInputOutputParameter("@prm_ljlend", param.GetValue<double>("ljlend", 0));
                dbHelper.AddInputOutputParameter("@prm_wqicyue", param.GetValue<double>("wqicyue", 0));
                dbHelper.AddInputOutputParameter("@prm_wljdebit", param.GetValue<double>("wljdebit", 0));
                dbHelper.AddInputOutputParameter("@prm_wljlend", param.GetValue<double>("wljlend", 0));
                IHashObject outparams;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetCurrentTotal", out outparams);
                return outparams;
            }
        }

        /// <summary>
        /// The account id comes as a separate argument and the rest of the filters come from param.
        /// The audit flag is read from "Checked" and the account year from "String01" as an int.
        /// </summary>
        public static DataTable P_CW_YearFee(string atypeId, IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@AtypeId", atypeId);
                dbHelper.AddParameter("@DtypeId", param.GetValue<string>("DTypeId"));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MTypeId"));
                dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@bAudit", param.GetValue<bool>("Checked"));
                // "String01" is converted to int by GetValue, so it must hold a numeric year.
                dbHelper.AddParameter("@AccountYear", param.GetValue<int>("String01"));
                return dbHelper.ExecuteProcedure("P_CW_YearFee");
            }
        }

        /// <summary>
        /// Passes the print mode, the current operator, the account id and the date range. The
        /// procedure's return value is copied into lReturn alongside the table.
        /// </summary>
        public static DataTable P_CW_AtypePrint(IHashObject param, out int lReturn)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@OperateID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@ATypeID", param.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@BeginDate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@EndDate", param.GetValue<string>("EndDate"));
                return dbHelper.ExecuteProcedureAndReturnValue("P_CW_AtypePrint", out lReturn);
            }
        }
        /// <summary>
        /// 查询当期合计信息返回参数集合
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_CW_GetCurrentTotalNew(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A shorter form of P_CW_GetCurrentTotal. It uses lowercase keys, defaults
                // prm_select to "ATYPECW_A", and sends no operator id, material type or check-base
                // flag.
                dbHelper.AddParameter("@prm_select", param.GetValue<string>("select","ATYPECW_A"));
                dbHelper.AddParameter("@prm_atypeid", param.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@prm_btypeid", param.GetValue<string>("btypeid",""));
                dbHelper.AddParameter("@prm_etypeid", param.GetValue<string>("etypeid", ""));
                dbHelper.AddParameter("@prm_dtypeid", param.GetValue<string>("dtypeid", ""));
                dbHelper.AddParameter("@prm_enddate", param.GetValue<string>("enddate", ""));
                // Only the six opening and running figures are seeded. The w-prefixed totals used
                // by P_CW_GetCurrentTotal are not sent here.
                dbHelper.AddInputOutputParameter("@prm_qicqty", param.GetValue<double>("qicqty", 0));
                dbHelper.AddInputOutputParameter("@prm_qicyue", param.GetValue<double>("qicyue", 0));
                dbHelper.AddInputOutputParameter("@prm_ljdebitqty", param.GetValue<double>("ljdebitqty", 0));
                dbHelper.AddInputOutputParameter("@prm_ljdebit", param.GetValue<double>("ljdebit", 0));
                dbHelper.AddInputOutputParameter("@prm_ljlendqty", param.GetValue<double>("ljlendqty", 0));
                dbHelper.AddInputOutputParameter("@prm_ljlend", param.GetValue<double>("ljlend", 0));
                // ExecuteOutputParameterProcedure returns the output-parameter collection
                // directly, with no separate return value.
                return dbHelper.ExecuteOutputParameterProcedure("P_CW_GetCurrentTotalNew");
            }
        }
    }
}
