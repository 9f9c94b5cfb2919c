/*
 * Reverses a month-end closing inside one database transaction. The core P_Jxc_UnCheckOut
 * procedure is wrapped by plug-in procedures listed in T_Inf_PlugIn_JxcUnCheckOut. Plug-ins
 * flagged IsBefore = 1 run first, then the core procedure, then the remaining plug-ins. A negative
 * return from any step rolls the whole transaction back. Initialize puts the current period into
 * the page label.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    using ServerCommonLibrary.Common;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;
    using Carpa;
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa;
    using Galbenia.XiWa.Script;

    public class ContraMonthFinalAccountsService : PageService
    {
        [WebMethod, NeedSyncProxy]
        public int DoUnFinalAccounts(string data)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.BeginTransaction();
                try
                {
                    int i;
                    int returnValue = 0;
                    IHashObject outputValues = new HashObject();
                    IList<string> beforeProcs = new List<string>();
                    IList<string> afterProcs = new List<string>();
                    string cmdText = "Select ProcName, IsBefore From T_Inf_PlugIn_JxcUnCheckOut";
                    DataTable table = helper.ExecuteSQL(cmdText);
                    // Any IsBefore value other than 1 sends the procedure to the after list.
                    // Within each list, plug-ins run in the order the rows come back, and the
                    // query does not sort them.
                    for (i = 0; i < table.Rows.Count; i++)
                    {
                        if (AppUtils.ToInt32(table.Rows[i]["isbefore"]) == 1)
                        {
                            beforeProcs.Add(table.Rows[i]["procname"].ToString());
                        }
                        else
                        {
                            afterProcs.Add(table.Rows[i]["procname"].ToString());
                        }
                    }
                    foreach (string procName in beforeProcs)
                    {
                        outputValues = new HashObject();
                        // Parameters are cleared on each pass so the previous plug-in's parameters
                        // do not carry into the next call. Every plug-in is called with exactly
                        // @OperatorId, @LogonDate and @ErrMsg.
                        helper.Command.Parameters.Clear();
                        helper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                        helper.AddParameter("@LogonDate", CurrentUser.GetCurrentLogOnDate());
                        helper.AddInputOutputParameter("@ErrMsg", "");
                        returnValue = helper.ExecuteOutputParameterProcedureAndReturnValue(procName, out outputValues);
                        if (returnValue < 0)
                        {
                            CommonFunc.RollbackTransaction(helper);
                            // The text the plug-in wrote into @ErrMsg becomes the exception
                            // message. The catch below rolls back again and rethrows it.
                            throw new Exception(outputValues.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    // Positional arguments for P_Jxc_UnCheckOut: the constant 1, the caller's data
                    // string, and the current user's name.
                    object[] values = new object[] { 1, data, ServerCommonLibrary.Common.CurrentUser.GetCurrentUserName() };
                    int result = helper.ExecuteReturnValueProcedure("P_Jxc_UnCheckOut", values);
                    // A negative result is returned instead of thrown, and in that case the after
                    // plug-ins never run.
                    if (result < 0)
                    {
                        CommonFunc.RollbackTransaction(helper);
                        return result;
                    }
                    foreach (string procName in afterProcs)
                    {
                        outputValues = new HashObject();
                        helper.Command.Parameters.Clear();
                        helper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                        helper.AddParameter("@LogonDate", ServerCommonLibrary.Common.CurrentUser.GetCurrentLogOnDate());
                        helper.AddInputOutputParameter("@ErrMsg", "");
                        returnValue = helper.ExecuteOutputParameterProcedureAndReturnValue(procName, out outputValues);
                        if (returnValue < 0)
                        {
                            CommonFunc.RollbackTransaction(helper);
                            throw new Exception(outputValues.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    // The commit is reached only after the before plug-ins, the core procedure and
                    // the after plug-ins have all succeeded.
                    CommonFunc.CommitTransaction(helper);
                    return result;
                }
                catch (Exception exception)
                {
                    CommonFunc.RollbackTransaction(helper);
                    // Only the message is carried on. The original exception type and stack trace
                    // are not kept.
                    throw new Exception(exception.Message);
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            string period = MonthCommon.GetCurrentJxcPeriodSix();
            // The label is a fixed prefix followed by the period text from GetCurrentJxcPeriodSix.
            this.Context["label"] = string.Format("当前进销存期间:" + period, new object[0]);
        }

    }
}
