/*
 * Serves a page that reads system values (current year, open period, initialization date), checks
 * two limits, and reports init-over status. IniCompare first resets the period to the open period
 * and clears iniover, then runs a check procedure and returns a comparison table. IniSettleStock
 * runs the settlement for the open period inside one transaction. Plug-in procedures listed in
 * T_Inf_PlugIn_IniOver run before and after it, and a plug-in returning a negative value rolls
 * everything back and raises its error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class IniSettleAccountsService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public int IsIniOverd()
        {
            // Converts the boolean to 1 or 0 for the page.
            return CommonFunc.CheckIniOver() ? 1 : 0;
        }
        [WebMethod,NeedSyncProxy]
        public bool CheckFunction()
        {
            // Checks limit number 1813. GetLimits below checks 1013.
            return CommonFunc.GetLimit(1813);
        }

        [WebMethod, NeedSyncProxy]
        public string GetCurrentYear()
        {
            return CommonFunc.GetSysValue("CurrentYear");
        }

        [WebMethod, NeedSyncProxy]
        public string GetPeriod()
        {
            return CommonFunc.GetSysValue("Openperiod");
        }

        [WebMethod, NeedSyncProxy]
        public DataTable IniCompare()
        {
            // Order matters here. period and iniover are written before P_CW_CheckBeginData runs
            // in mode "R", and p_IniCompare then builds the returned table.
            CommonFunc.SetSysValue("period", CommonFunc.GetSysValue("Openperiod"));
            CommonFunc.SetSysValue("iniover", "0");
            IniDataProc.P_CW_CheckBeginData("R", 0);
          return  SystemInfoProc.p_IniCompare();
        }


        [WebMethod, NeedSyncProxy]
        public int CheckInitOver()
        {
            return SystemInfoProc.p_gbl_CheckInitOver();
        }

        [WebMethod, NeedSyncProxy]
        public void IniSettleStock()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // int.Parse throws if Openperiod is empty or not numeric, which happens before any
                // procedure runs.
                int nPeriod = int.Parse(GetPeriod());
                int r = 0;
                IHashObject outParams;
                IList<string> before = new List<string>();
                IList<string> after = new List<string>();
                // Plug-ins with nMode 0 are split by IsBefore: 1 runs before the settlement, any
                // other value after. Within each group they run in the order the rows come back.
                string sql = @"Select ProcName, IsBefore From T_Inf_PlugIn_IniOver Where nMode = 0";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < dt.Rows.Count; i++)
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        before.Add(dt.Rows[i]["procname"].ToString());
                    else
                        after.Add(dt.Rows[i]["procname"].ToString());

                // The plug-in list is read before the transaction begins. Everything after this
                // point is committed or rolled back together.
                dbHelper.BeginTransaction();
                // 插件 - 过账之前
                foreach (string szProc in before)
                {
                    outParams = new HashObject();
                    // Parameters are cleared for each procedure, so only @nPeriod and an @ErrMsg
                    // in/out parameter are sent.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nPeriod", nPeriod);
                    dbHelper.AddInputOutputParameter("@ErrMsg","");
                    r = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(szProc, out outParams);
                    // A negative return value marks failure. The transaction is rolled back, and
                    // @ErrMsg, or "" if absent, becomes the exception text.
                    if (r < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(outParams.GetValue<string>("@ErrMsg", ""));
                    }
                }
               // The core settlement for the period runs between the two plug-in groups.
               SystemInfoProc.IniSettleStock(nPeriod);
                // 插件 - 过账之后
                foreach (string szProc in after)
                {
                    outParams = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nPeriod", nPeriod);
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    r = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(szProc, out outParams);
                    if (r < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(outParams.GetValue<string>("@ErrMsg", ""));
                    }
                }
                // Reached only if every before and after plug-in returned zero or more.
                CommonFunc.CommitTransaction(dbHelper);
            }
        }
        /// <summary>
        /// 取初始化日期
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetIniDate()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select SubValue From T_Gbl_SysDataCw Where SubName = 'inidate'";
                string re = Convert.ToString(dbHelper.ExecuteScalerSQL(sql));
                // Falls back to the current user's log-on date when inidate is missing or empty.
                // Convert.ToString turns a null result into "".
                return string.IsNullOrEmpty(re) ? CurrentUser.GetCurrentLogOnDate() : re;
            }
        }

        [WebMethod,NeedSyncProxy]
        public bool GetLimits()
        {
            // Checks limit number 1013.
            return CommonFunc.GetLimit(1013);
        }
    }
}
