/*
 * Runs a full system rebuild as one web call. A pre-check procedure first decides whether the
 * rebuild may start. Plug-in procedures listed in a table then run around the main rebuild
 * procedure inside one transaction: those flagged as "before" run ahead of it and the rest run
 * after it. A negative return from any step rolls back and returns errCode -1. Attachment lists
 * are read before any database work, and their files are removed only after the commit.
 */
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class CMSystemRebuildService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            HashObject uploadParam = new HashObject();
            
        }
        
        /// <summary>
        /// The integer flags go straight to the main rebuild procedure; clearStart and priceTrack
        /// are also passed to every plug-in procedure.
        /// </summary>
        [WebMethod]
        public IHashObject SystemRebuildProc(int clearStart, int clearDraft, int orderStore, int cash, 
            int app, int tast, int info, int calendar, int priceTrack)
        {
            // The attachments are listed before the rebuild removes their records; their files are
            // deleted only after the rebuild has committed.
            DataTable sqAffix = OASystemProc.GetSQAffix(app);
            DataTable rwAffix = OASystemProc.GetRWAffix(tast);

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Success is errCode 1 with an empty errMsg; each failure path below sets errCode
                // to -1 before returning.
                IHashObject result = new HashObject();
                result["errCode"] = 1;
                result["errMsg"] = "";
                //##################前期检查###############
                int ret = 0;                
                IHashObject outParam = new HashObject();

                // The pre-check runs before any transaction is opened, so a refusal here leaves
                // nothing to roll back.
                dbHelper.Command.Parameters.Clear();                
                dbHelper.AddParameter("@nInit", clearStart);                
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                // A negative return means the rebuild may not go ahead; the reason comes back in
                // the @ErrMsg output parameter, or an empty string if it is missing.
                ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_CheckCanSystemRebuild", out outParam);
                if (ret < 0)
                {
                    result["errCode"] = -1;
                    result["errMsg"] = outParam.GetValue<string>("@ErrMsg", "");
                    return result;
                }


                IList<string> beforeRebuildList = new List<string>();
                IList<string> afterRebuildList = new List<string>();
                //############先执行接口之前过程#############
                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_SystemRebuildProc";
                // The query has no ORDER BY, so plug-ins within each group run in whatever order
                // the database returns the rows.
                DataTable procDT = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < procDT.Rows.Count; i++)
                {
                    // DataRow column lookups fall back to a case-insensitive match, so the
                    // lowercase names find IsBefore and ProcName. Any IsBefore value other than 1
                    // puts the procedure in the after list.
                    if (AppUtils.ToInt32(procDT.Rows[i]["isbefore"]) == 1)
                    {
                        beforeRebuildList.Add(procDT.Rows[i]["procname"].ToString());
                    }
                    else
                    {
                        afterRebuildList.Add(procDT.Rows[i]["procname"].ToString());
                    }
                }

                // The transaction starts after the plug-in list is read and covers the before
                // plug-ins, the main rebuild and the after plug-ins, so a failure in any of them
                // undoes the others.
                dbHelper.BeginTransaction();                

                foreach (string proc in beforeRebuildList)
                {
                    outParam = new HashObject();
                    // The command object is reused for every procedure, so its parameters are
                    // cleared each time; each plug-in gets the same two inputs plus a fresh
                    // @ErrMsg.
                    dbHelper.Command.Parameters.Clear();      
                    dbHelper.AddParameter("@nClearInit", clearStart);
                    dbHelper.AddParameter("@nClearPriceTrack", priceTrack);
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");

                    ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out outParam);
                    if (ret < 0)
                    {
                        result["errCode"] = -1;
                        result["errMsg"] = outParam.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return result;
                    }
                }
                
                // @Custom2 and @Custom4 receive fixed values (-1 and 0); clearStart is passed as
                // @PeriodBEGIN, and the other flags map one to one.
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@PeriodBEGIN", clearStart);
                dbHelper.AddParameter("@Custom1", clearDraft);
                dbHelper.AddParameter("@Custom2", -1);
                dbHelper.AddParameter("@Custom3", orderStore);
                dbHelper.AddParameter("@Custom4", 0);
                dbHelper.AddParameter("@Custom5", cash);
                dbHelper.AddParameter("@app", app);
                dbHelper.AddParameter("@tast", tast);
                dbHelper.AddParameter("@info", info);
                dbHelper.AddParameter("@calendar", calendar);
                dbHelper.AddParameter("@PriceTrack", priceTrack);
                // A negative return value of the main rebuild rolls back all work done so far.
                ret = dbHelper.ExecuteReturnValueProcedure("P_GBL_SystemReBuild");
                if (ret < 0)
                {
                    result["errCode"] = -1;
                    CommonFunc.RollbackTransaction(dbHelper);
                    return result;
                }

                foreach (string proc in afterRebuildList)
                {
                    outParam = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nClearInit", clearStart);
                    dbHelper.AddParameter("@nClearPriceTrack", priceTrack);                    
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out outParam);
                    if (ret < 0)
                    {
                        result["errCode"] = -1;
                        result["errMsg"] = outParam.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return result;
                    }
                }

                // The commit comes before any attachment file is deleted, so a rolled-back rebuild
                // never removes files whose records still exist.
                CommonFunc.CommitTransaction(dbHelper);
                OASystemProc.DeleteAffix(sqAffix);
                OASystemProc.DeleteAffix(rwAffix);
                return result;
            }
        }                

    }
    
}
