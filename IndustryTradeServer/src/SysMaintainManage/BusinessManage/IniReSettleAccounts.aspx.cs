/*
 * Serves the page that redoes the stock opening settlement, with a set of yes/no checks the page
 * can call first. The checks cover whether the opening is finished, whether the stock module has
 * settled periods, whether receivables are open, whether vouchers are booked from the open period
 * on, and whether salary or fixed-asset records exist. IniReSettleStock runs the registered
 * plug-in procedures with nMode 1 inside one DbHelper transaction. Those marked IsBefore = 1 run
 * before SystemInfoProc.IniReSettleStock and the rest run after it.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    using Galbenia.Web.Ajax;
    using System;

    public class IniReSettleAccountsService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [NeedSyncProxy, WebMethod]
        public int IsIniOverd()
        {
            // Returns 1 when the opening is reported as finished and 0 otherwise, as an int rather
            // than a bool.
            if (ServerCommonLibrary.Common.CommonFunc.CheckIniOver())
            {
                return 1;
            }
            return 0;
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckJxcSettleAccount()
        {
            // The stored Openperiod value is parsed with int.Parse, so a value that is not numeric
            // throws here.
            int jxcOpenPeriod = int.Parse(ServerCommonLibrary.Common.CommonFunc.GetSysValue("Openperiod"));
            return ServerCommonLibrary.Proc.SystemInfoProc.CheckJxcSettleAccount(jxcOpenPeriod);
        }

        [NeedSyncProxy, WebMethod]
        public void IniReSettleStock()
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                int result = 0;
                Galbenia.Web.Script.IHashObject outParams;
                System.Collections.Generic.IList<string> beforeIniProArray = new System.Collections.Generic.List<string>();
                System.Collections.Generic.IList<string> notIniProArray = new System.Collections.Generic.List<string>();

                // Each procedure name is put in the before list when its IsBefore value converts
                // to 1, and in the after list for any other value.
                string strSql = "Select ProcName, IsBefore From T_Inf_PlugIn_IniOver Where nMode = 1";
                System.Data.DataTable dt = dbHelper.ExecuteSQL(strSql);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (ServerCommonLibrary.Common.AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                    {
                        beforeIniProArray.Add(dt.Rows[i]["procname"].ToString());
                    }
                    else
                    {
                        notIniProArray.Add(dt.Rows[i]["procname"].ToString());
                    }
                }
                // The transaction is opened on this dbHelper, and every plug-in procedure below
                // runs through it until the single commit at the end.
                dbHelper.BeginTransaction();
                string proName;
                foreach (string strProName in beforeIniProArray)
                {
                    proName = strProName;

                    outParams = new Galbenia.Web.Script.HashObject();
                    // Parameters are cleared so that each procedure gets only the @ErrMsg
                    // input/output parameter.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out outParams);
                    // A negative return value rolls back the whole transaction and throws with the
                    // @ErrMsg text returned by the procedure. No later procedure runs.
                    if (result < 0)
                    {
                        ServerCommonLibrary.Common.CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(outParams.GetValue<string>("@ErrMsg", ""));
                    }
                }
                ServerCommonLibrary.Proc.SystemInfoProc.IniReSettleStock();
                foreach (string strProName in notIniProArray)
                {
                    proName = strProName;

                    outParams = new Galbenia.Web.Script.HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    // Same error handling as the before list.
                    result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out outParams);
                    if (result < 0)
                    {
                        ServerCommonLibrary.Common.CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(outParams.GetValue<string>("@ErrMsg", ""));
                    }
                }
                ServerCommonLibrary.Common.CommonFunc.CommitTransaction(dbHelper);
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckRPIsOpen()
        {
            // True only when the RPInitOver system value parses to 1.
            int rpOpen = int.Parse(ServerCommonLibrary.Common.CommonFunc.GetSysValue("RPInitOver"));
            return rpOpen == 1;
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckVoucherIsBooked()
        {
            int iBengin = ServerCommonLibrary.Common.CommonFunc.GetOpenPeriod();
            using (Galbenia.Web.Script.DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // Counts T_CW_DlyNdx rows from the open period onward whose accounte is not empty.
                // The period is an int, so it is formatted into the SQL text directly.
                string strSql = string.Format("SELECT COUNT(1) FROM dbo.T_CW_DlyNdx WHERE period >= {0} AND accounte <> ''", iBengin);
                return dbHelper.ExecuteIntSQL(strSql) > 0;
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckHasGZDly()
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // The fixed-asset checks that follow each return true when their table has any
                // row. The work-days check counts only rows with Qty not equal to 0.
                return (dbHelper.ExecuteIntSQL("SELECT COUNT(1) FROM T_GZ_Dlyndx") != 0);
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckHasFixDep()
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                return (dbHelper.ExecuteIntSQL("SELECT COUNT(1) FROM T_GD_fixdepdetail") != 0);
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckHasFixChange()
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                return (dbHelper.ExecuteIntSQL("SELECT COUNT(1) FROM T_GD_fixchange") != 0);
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckHasFixWorkdays()
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                string strSQL = "SELECT COUNT(1) FROM T_GD_FixWorkdays WHERE Qty<>0";
                return (dbHelper.ExecuteIntSQL(strSQL) != 0);
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckHasFixDel()
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                return (dbHelper.ExecuteIntSQL("SELECT COUNT(1) FROM T_GD_FixDel ") != 0);
            }
        }
    }
}
