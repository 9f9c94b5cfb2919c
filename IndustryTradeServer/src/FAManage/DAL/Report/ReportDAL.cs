/*
 * Static data-access methods for finance reports and cash-flow item maintenance. Every method
 * opens its own DbHelper in a using block, binds parameters from an IHashObject or from its
 * arguments, and runs a stored procedure or inline SQL. Results come back as a DataTable, DataRow,
 * table array, return code or return-code wrapper. The add, update and delete methods for
 * MoneyStream items share one pattern. They read plug-in procedure names, open a transaction, run
 * the "before" plug-ins, then the main procedure, and run the "after" plug-ins only when the main
 * return is non-negative. They then commit or roll back, and map known negative codes to messages
 * only after the helper is disposed. Most calls send the current user's id as the operator, taken
 * from CurrentUser rather than from the caller's input.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.FAManage.DAL.Report
{
    /// <summary>
    /// Holds no state. Because each method creates and disposes its own helper, calls are
    /// independent and no transaction ever spans two methods.
    /// </summary>
    public static class ReportDAL
    {
        /// <summary>
        /// 序时簿查询
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DefaultProcReturnValue P_CW_GetSonColAtype(IHashObject param)
        {
            // The wrapper carries both the procedure's return code and its result table, so the
            // caller receives them together.
            DefaultProcReturnValue procResultValue = new DefaultProcReturnValue();
            // Starts at 0 and is overwritten through the out argument below.
            int ret = 0;

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                // The operator id comes from the current user, not from param, so the client does
                // not choose it.
                helper.AddParameter("@OperateID", CurrentUser.GetCurrentUserId());
                helper.AddParameter("@IsCheckBase", param.GetValue<int>("IsCheckBase"));
                helper.AddParameter("@IsCheckAType", param.GetValue<bool>("IsCheckAType"));
                helper.AddParameter("@DbName", param.GetValue<string>("DbName"));
                helper.AddParameter("@STime", param.GetValue<string>("STime"));
                helper.AddParameter("@ETime", param.GetValue<string>("ETime"));
                helper.AddParameter("@lCheck", param.GetValue<int>("lCheck"));
                helper.AddParameter("@Atypeid", param.GetValue<string>("Atypeid"));
                helper.AddParameter("@Dtypeid", param.GetValue<string>("Dtypeid"));
                helper.AddParameter("@Btypeid", param.GetValue<string>("Btypeid"));
                helper.AddParameter("@Etypeid", param.GetValue<string>("Etypeid"));
                helper.AddParameter("@Mtypeid", param.GetValue<string>("Mtypeid"));
                helper.AddParameter("@Fullname", param.GetValue<string>("Fullname"));
                helper.AddParameter("@lOrderIdNdx", param.GetValue<int>("lOrderIdNdx"));
                helper.AddParameter("@lOrderId", param.GetValue<int>("lOrderId"));
                helper.AddParameter("@DidTimes", param.GetValue<int>("DidTimes"));
                helper.AddParameter("@prm_SummFlat", param.GetValue<string>("prm_SummFlat"));
                // The return code is copied unchecked; interpreting retCode is left to the caller.
                DataTable dt = helper.ExecuteProcedureAndReturnValue("P_CW_GetSonColAtype", out ret);
                procResultValue.retCode = ret;
                procResultValue.retDataTable = dt;
            }
            // The DataTable is an in-memory copy of the result, so it stays usable after the
            // helper is disposed.
            return procResultValue;
        }

        /// <summary>
        /// Looks up one account in atypecw by its user code. The returned row carries typeid,
        /// usercode and fullname.
        /// </summary>
        public static DataRow GetATypeInfo(string userCode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@usercode", userCode);
                DataTable dt = helper.ExecuteSQL("select typeid,usercode,fullname from atypecw where usercode = @usercode");
                // Throws when no account has this user code, because row 0 is read without
                // checking the count.
                return dt.Rows[0];
            }
        }

        /// <summary>
        /// 通过科目编号获得其方向
        /// </summary>
        /// <param name="atypeID"></param>
        /// <returns></returns>
        public static string GetDirection(string atypeID)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Any direction other than 'd', including null, is reported as credit.
                string sql = "select case direction when 'd' then '借方' else '贷方' end as direction from atypecw where typeid = @TypeId";
                // The lookup key here is typeid, not usercode as in GetATypeInfo.
                helper.AddParameter("@TypeId", atypeID);
                DataRow dr = helper.ExecuteSingleRowSQL(sql);
                // Returns the label text produced by the SQL CASE, not the raw direction code
                // stored in atypecw.
                return dr["direction"].ToString();
            }
        }

        /// <summary>
        /// Runs P_CW_GetAtypeMultiCol despite this method's name. It returns a HashObject with the
        /// keys retCode and retDataTable instead of a DefaultProcReturnValue, so callers read the
        /// results by key.
        /// </summary>
        public static IHashObject P_XIWA_GetSonColAtype(IHashObject param)
        {
            IHashObject procResultValue = new HashObject();
            int ret = 0;

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Client keys are renamed for the procedure here, e.g. lCheck becomes @UnAccounted
                // and Currency becomes @ForeignId.
                helper.AddParameter("@UnAccounted", param.GetValue<int>("lCheck"));
                helper.AddParameter("@ShowSonInit", param.GetValue<int>("lSonBalance"));
                helper.AddParameter("@IncludeOpposite", param.GetValue<int>("iIncludeOpposite"));
                helper.AddParameter("@BeginDate", param.GetValue<string>("startDate"));
                helper.AddParameter("@EndDate", param.GetValue<string>("endDate"));
                // The client key is spelled lorderidndx here, while the first method reads
                // lOrderIdNdx.
                helper.AddParameter("@OrderId", param.GetValue<int>("lorderidndx"));
                helper.AddParameter("@SummaryType", param.GetValue<string>("prm_SummFlat"));
                helper.AddParameter("@ForeignId", param.GetValue<int>("Currency"));
                helper.AddParameter("@DisplayMode", param.GetValue<string>("sMode"));
                helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // As in the first method, ret is stored without being checked.
                DataTable dt = helper.ExecuteProcedureAndReturnValue("P_CW_GetAtypeMultiCol", out ret);
                procResultValue["retCode"] = ret;
                procResultValue["retDataTable"] = dt;
            }

            return procResultValue;
        }

        /// <summary>
        /// 获得一级科目
        /// </summary>
        /// <param name="param"></param>
        public static DataTable GetFirstAtype(IHashObject param)
        {
            // Binds the mode, parent id, filter string and user-code range to P_CW_AtypeSelect and
            // returns its single result table.
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@prm_Mode", param.GetValue<int>("prm_Mode"));
                helper.AddParameter("@prm_Parid", param.GetValue<string>("prm_Parid"));
                helper.AddParameter("@prm_FiltStr", param.GetValue<string>("prm_FiltStr"));
                // Missing code bounds default to empty strings instead of null.
                helper.AddParameter("@BeginUserCode", param.GetValue<string>("BeginUserCode", ""));
                helper.AddParameter("@EndUserCode", param.GetValue<string>("EndUserCode", ""));
                helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // The result is computed before the using block disposes the helper, so the
                // returned table is complete.
                return helper.ExecuteProcedure("P_CW_AtypeSelect");
            }
        }

        /// <summary>
        /// Takes no input and returns the cash-flow item types exactly as P_CW_LoadMoneyStrameType
        /// yields them.
        /// </summary>
        public static DataTable GetEMoneyStreamType()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return helper.ExecuteProcedure("P_CW_LoadMoneyStrameType");
            }
        }

        /// <summary>
        /// Lists leaf cash-flow items with their total for one period, ordered by UserCode. Each
        /// item is labelled by direction: '+' as one label, and every other value as the other.
        /// </summary>
        public static DataTable GetMoneyStreamIni(int nPeriod)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Only leaf items (Sonnum = 0) are listed; an item with no detail row for the
                // period shows Total 0 through the left join.
                string sql = "Select ms.Id, ms.UserCode, ms.[Name], ms.Direction,\r\n                              case Direction when '+' then '流入' else '流出' end as DirectionName,\r\n                              IsNull(t.Total, 0) as Total\r\n                              From T_CW_MoneyStreamType ms\r\n                                 Left Join\r\n                               (Select MoneyId, Period, Total From T_CW_MoneyStreamDetail Where Period = @Period) t On ms.Id = t.MoneyId\r\n                              Where ms.Sonnum = 0\r\n                              Order By ms.UserCode";
                // The period filter sits inside the subquery, not in the outer WHERE. For nPeriod
                // = 3, only period-3 detail rows join, and every other leaf item still appears
                // with Total 0.
                helper.AddParameter("@Period", nPeriod);
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Runs the MoneyStream save plug-ins around P_XIWA_AddMoneyStreamType in one transaction;
        /// param[1] is passed to plug-ins as the parent code. Return codes -102, -103 and -104
        /// become user errors only after the connection is disposed.
        /// </summary>
        public static void P_XIWA_AddMoneyStreamType(object[] param)
        {
            // Declared outside the using block so the error checks at the end can read it after
            // the connection is released. A value of 0 matches none of those checks.
            int ret = 0;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                int n = 0;
                IHashObject values;
                IList<string> beforeProcList = new List<string>();
                IList<string> afterProcList = new List<string>();

                // Plug-in procedures are read before the transaction starts; IsBefore = 1 puts a
                // procedure ahead of the save, and any other value puts it after.
                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'MoneyStream'";
                // This read happens before BeginTransaction, so it runs outside the transaction.
                DataTable dtProc = helper.ExecuteSQL(sql);
                for (int i = 0; i < dtProc.Rows.Count; i++)
                {
                    // The rows are read as isbefore and procname while the SQL names them IsBefore
                    // and ProcName; DataTable column lookup falls back to a case-insensitive
                    // match. The query has no ORDER BY, so the plug-ins run in whatever row order
                    // the database returns.
                    if (AppUtils.ToInt32(dtProc.Rows[i]["isbefore"]) == 1)
                        beforeProcList.Add(dtProc.Rows[i]["procname"].ToString());
                    else
                        afterProcList.Add(dtProc.Rows[i]["procname"].ToString());
                }

                // Every plug-in call and the save share this transaction, so a failure in any of
                // them undoes all earlier work.
                helper.BeginTransaction();
                // With no before plug-ins configured, control goes straight to the save procedure.
                foreach (string proc in beforeProcList)
                {
                    // A fresh HashObject is created for each plug-in, so one plug-in's outputs are
                    // not mistaken for the next one's.
                    values = new HashObject();
                    // The helper's parameter list is reused between calls, so it is cleared first
                    // or the previous call's parameters would be sent again.
                    helper.Command.Parameters.Clear();
                    helper.AddParameter("@nIsModify", 0);
                    helper.AddParameter("@ParCode", param[1]);
                    // The item has no id yet before an add, so the before plug-ins receive 0.
                    helper.AddParameter("@MoneyStreamId", 0);
                    helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    // Starts as an empty string. The plug-in may set it, and it is read back
                    // through values when the plug-in fails.
                    helper.AddInputOutputParameter("@ErrMsg", "");
                    // n receives the procedure's return value, and values receives its output
                    // parameters, including @ErrMsg.
                    n = helper.ExecuteOutputParameterProcedureAndReturnValue(proc, out values);
                    // A negative plug-in return rolls back and rethrows with the plug-in's @ErrMsg
                    // output; later plug-ins and the save are not run.
                    if (n < 0)
                    {
                        CommonFunc.RollbackTransaction(helper);
                        // Throwing here leaves the using block, so the helper is disposed and the
                        // return-code checks after it never run.
                        throw new Exception(values.GetValue<string>("@ErrMsg", ""));
                    }
                }

                // A non-negative return is taken as the new item id and handed to the after
                // plug-ins as @MoneyStreamId.
                ret = helper.ExecuteReturnValueProcedure("P_XIWA_AddMoneyStreamType", param);
                // A negative ret skips every after plug-in and rolls back. For example, -102 rolls
                // back, and the check after the using block then reports the uniqueness message.
                // Only -102, -103 and -104 have checks below.
                if (ret >= 0)
                {
                    foreach (string proc in afterProcList)
                    {
                        // Cleared again because the save procedure and any earlier plug-in used
                        // the same helper command.
                        helper.Command.Parameters.Clear();
                        helper.AddParameter("@nIsModify", 0);
                        helper.AddParameter("@ParCode", param[1]);
                        // The save's return value is used as the new item's id. For example, ret =
                        // 57 reaches every after plug-in as @MoneyStreamId 57.
                        helper.AddParameter("@MoneyStreamId", ret);
                        helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        helper.AddInputOutputParameter("@ErrMsg", "");
                        // Kept separate from values, so this after plug-in's outputs are read
                        // fresh.
                        IHashObject values1 = new HashObject();
                        n = helper.ExecuteOutputParameterProcedureAndReturnValue(proc, out values1);
                        if (n < 0)
                        {
                            CommonFunc.RollbackTransaction(helper);
                            throw new Exception(values1.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    // Commit happens only after the save and every after plug-in have returned
                    // non-negative values. Any single failure above rolls back the whole unit
                    // instead.
                    CommonFunc.CommitTransaction(helper);
                }
                else
                    CommonFunc.RollbackTransaction(helper);
            }
            // Checked after the helper is disposed, so the transaction has already been rolled
            // back when one of these conditions holds.
            CommonFunc.CheckError(ret == -102, "项目编码必须唯一。");
            CommonFunc.CheckError(ret == -103, "必须先设定父类编码。");
            // The message embeds param[1], the same value passed to the plug-ins as @ParCode.
            CommonFunc.CheckError(ret == -104, "项目" + param[1] + "已经有业务发生，不能设置下级项目。");
        }

        public static void P_XIWA_UpdateMoneyStreamType(object[] param)
        {
            int ret = 0;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                int n = 0;
                IHashObject values;
                IList<string> beforeProcList = new List<string>();
                IList<string> afterProcList = new List<string>();

                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'MoneyStream'";
                DataTable dtProc = helper.ExecuteSQL(sql);
                for (int i = 0; i < dtProc.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dtProc.Rows[i]["isbefore"]) == 1)
                        beforeProcList.Add(dtProc.Rows[i]["procname"].ToString());
                    else
                        afterProcList.Add(dtProc.Rows[i]["procname"].ToString());
                }

                // Before plug-ins, the update procedure and after plug-ins all run inside this one
                // transaction.
                helper.BeginTransaction();
                foreach (string proc in beforeProcList)
                {
                    // 执行插件
                    values = new HashObject();
                    helper.Command.Parameters.Clear();
                    helper.AddParameter("@nIsModify", 1);
                    helper.AddParameter("@ParCode", param[1]);
                    // param[0] is handed on unchanged, so plug-ins see the id exactly as the
                    // caller sent it.
                    helper.AddParameter("@MoneyStreamId", param[0]);
                    helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    helper.AddInputOutputParameter("@ErrMsg", "");
                    n = helper.ExecuteOutputParameterProcedureAndReturnValue(proc, out values);
                    if (n < 0)
                    {
                        CommonFunc.RollbackTransaction(helper);
                        throw new Exception(values.GetValue<string>("@ErrMsg", ""));
                    }
                }

                // The whole param array goes to the update procedure. A non-negative result only
                // allows the after plug-ins to run, and is not used as an id.
                ret = helper.ExecuteReturnValueProcedure("P_XIWA_UpdateMoneyStreamType", param);
                if (ret >= 0)
                {
                    // After plug-ins see the same id and parent code as the before plug-ins did.
                    foreach (string proc in afterProcList)
                    {
                        // 执行插件
                        helper.Command.Parameters.Clear();
                        helper.AddParameter("@nIsModify", 1);
                        helper.AddParameter("@ParCode", param[1]);
                        helper.AddParameter("@MoneyStreamId", param[0]);
                        helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        helper.AddInputOutputParameter("@ErrMsg", "");
                        IHashObject values1 = new HashObject();
                        n = helper.ExecuteOutputParameterProcedureAndReturnValue(proc, out values1);
                        if (n < 0)
                        {
                            CommonFunc.RollbackTransaction(helper);
                            throw new Exception(values1.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    // Reached only when the update and every after plug-in returned non-negative
                    // values.
                    CommonFunc.CommitTransaction(helper);
                }
                else
                    CommonFunc.RollbackTransaction(helper);
            }
            // -10, -20, -30 and -105 are specific to updates; -102, -103 and -104 carry the same
            // messages as in the add method.
            CommonFunc.CheckError(ret == -10, "项目已经不存在，请重新进入模块刷新数据。");
            CommonFunc.CheckError(ret == -20, "父类项目不存在，请调整项目编码。");
            CommonFunc.CheckError(ret == -30, "父类项目不能修改编码。");
            CommonFunc.CheckError(ret == -102, "项目编码必须唯一。");
            CommonFunc.CheckError(ret == -103, "必须先设定父类编码。");
            CommonFunc.CheckError(ret == -104, "项目" + param[1] + "已经有业务发生，不能设置下级项目。");
            CommonFunc.CheckError(ret == -105, "修改流动方向将导致对应借方或贷方科目与其他项目重复。");
        }

        /// <summary>
        /// Uses the BaseInfoDelete plug-in table and calls P_XIWA_DeleteMoneyStreamType with the
        /// caller's param array.
        /// </summary>
        public static void P_XIWA_DeleteMoneyStreamType(object[] param)
        {
            // Reads the BaseInfoDelete plug-in table instead of the Save table. Plug-ins here
            // receive only the item id, the operator and @ErrMsg, with no @nIsModify or @ParCode.
            int ret = 0;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                int n = 0;        // 插件返回值
                IHashObject values;
                IList<string> beforeProcList = new List<string>();
                IList<string> afterProcList = new List<string>();

                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoDelete Where BaseInfo = 'MoneyStream'";
                DataTable dtProc = helper.ExecuteSQL(sql);
                for (int i = 0; i < dtProc.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dtProc.Rows[i]["isbefore"]) == 1)
                        beforeProcList.Add(dtProc.Rows[i]["procname"].ToString());
                    else
                        afterProcList.Add(dtProc.Rows[i]["procname"].ToString());
                }

                // The delete and all its plug-ins share this transaction, so a failing after
                // plug-in also undoes the delete.
                helper.BeginTransaction();
                foreach (string proc in beforeProcList)
                {
                    // 执行插件
                    values = new HashObject();
                    helper.Command.Parameters.Clear();
                    // param[0] may arrive negative; plug-ins always receive its absolute value,
                    // e.g. -15 becomes 15.
                    helper.AddParameter("@MoneyStreamId", Math.Abs(AppUtils.ToInt32(param[0])));
                    helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    helper.AddInputOutputParameter("@ErrMsg", "");
                    n = helper.ExecuteOutputParameterProcedureAndReturnValue(proc, out values);
                    if (n < 0)
                    {
                        CommonFunc.RollbackTransaction(helper);
                        throw new Exception(values.GetValue<string>("@ErrMsg", ""));
                    }
                }

                // The main procedure receives param exactly as sent, sign included. Only the
                // plug-ins receive the absolute value.
                ret = helper.ExecuteReturnValueProcedure("P_XIWA_DeleteMoneyStreamType", param);
                if (ret >= 0)
                {
                    foreach (string proc in afterProcList)
                    {
                        // 执行插件
                        helper.Command.Parameters.Clear();
                        // Uses the same absolute value as the before plug-ins, so both stages see
                        // the same id.
                        helper.AddParameter("@MoneyStreamId", Math.Abs(AppUtils.ToInt32(param[0])));
                        helper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        helper.AddInputOutputParameter("@ErrMsg", "");
                        IHashObject values1 = new HashObject();
                        n = helper.ExecuteOutputParameterProcedureAndReturnValue(proc, out values1);
                        if (n < 0)
                        {
                            CommonFunc.RollbackTransaction(helper);
                            throw new Exception(values1.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    // Commit happens only after every after plug-in returns non-negative.
                    CommonFunc.CommitTransaction(helper);
                }
                else
                    CommonFunc.RollbackTransaction(helper);
            }
            // Here -30 means the item has children, unlike the update method's -30. -104 means the
            // item is already in use.
            CommonFunc.CheckError(ret == -10, "项目已经不存在，请重新进入模块刷新数据。");
            CommonFunc.CheckError(ret == -30, "该项目下有子类，不能删除。");
            CommonFunc.CheckError(ret == -104, "该项目已经被使用，不能删除。");
        }

        /// <summary>
        /// 更新现金流量表金额
        /// </summary>
        /// <param name="nid"></param>
        /// <param name="dTotal"></param>
        public static void UpdateMoneyStreamType(bool isDebit, int nid, int nPeriod, double dTotal)
        {
            // Saves one item's total for one period in a single batch and returns nothing.
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Upsert keyed on (MoneyId, Period): the first save for a period inserts a row and
                // later saves overwrite Total instead of adding to it.
                string sql = "if not exists(Select 1 From T_CW_MoneyStreamDetail Where MoneyId = @MoneyId and Period = @Period)\r\n                                    Insert Into T_CW_MoneyStreamDetail(MoneyId, Period, Total) Values(@MoneyId, @Period, @Total)\r\n                                else\r\n                                    Update T_CW_MoneyStreamDetail Set Total = @Total Where MoneyId = @MoneyId and Period = @Period";
                // For example, nid 7 with period 2 and total 150.0 first inserts (7, 2, 150). A
                // second call with 80 leaves 80, not 230.
                helper.AddParameter("@MoneyId", nid);
                helper.AddParameter("@Period", nPeriod);
                helper.AddParameter("@Total", dTotal);
                // Runs without a transaction of its own, separate from the plug-in transactions
                // above.
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Returns every result set the procedure produces as an array of tables.
        /// </summary>
        public static DataTable[] P_XIWA_GetNdxForMoneyStream01(IHashObject param)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // The generic fields UserDefined02/03 carry the start and end periods, and Checked
                // carries the cash-over flag.
                helper.AddParameter("@nPeriodBegin", param.GetValue<int>("UserDefined02"));
                helper.AddParameter("@nPeriodEnd", param.GetValue<int>("UserDefined03"));
                // Checked is read as an int, so a client flag arrives here as a number.
                helper.AddParameter("@lCashOver", param.GetValue<int>("Checked"));
                return helper.ExecuteProcedureEx("P_XIWA_GetNdxForMoneyStream01");
            }
        }

        public static DataTable[] P_CW_GetMoneyStreamDly(int nVchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@lVouchId", nVchcode);
                return helper.ExecuteProcedureEx("P_CW_GetMoneyStreamDly");
            }
        }

        /// <summary>
        /// 锁定或解锁现金流量录入单
        /// </summary>
        /// <param name="nVchcode">凭证ID</param>
        /// <param name="nTag">0-不锁定,1-锁定</param>
        public static int P_CW_CashFluxLock(int nVchcode, int nTag)
        {
            // Kept outside the using block so the checks run after the helper is released. It
            // starts at 0.
            int ret = 0;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@nVchCode", nVchcode);
                // The current user's id is sent as @szETypeID, along with the voucher id and the
                // lock tag.
                helper.AddParameter("@szETypeID", CurrentUser.GetCurrentUserId());
                helper.AddParameter("@nTag", nTag);
                // This overload takes no parameter array, so the procedure uses the three
                // parameters bound above.
                ret = helper.ExecuteReturnValueProcedure("P_CW_CashFluxLock");
            }

            // -100, -101 and -102 become user errors; any other code is returned to the caller
            // unchanged.
            CommonFunc.CheckError(ret == -100, "该凭证已经被其他用户锁定，不能再次锁定或解锁。");
            CommonFunc.CheckError(ret == -101, "该凭证已经被其他用户锁定，锁定/解锁失败。");
            CommonFunc.CheckError(ret == -102, "该凭证已经锁定，不用再次锁定或解锁。");
            // For example, a return of 0 passes all three checks and comes back to the caller as
            // 0.
            return ret;
        }
    }
}
