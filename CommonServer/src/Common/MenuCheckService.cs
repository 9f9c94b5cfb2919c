/*
 * Answers a client menu's checks before a function opens: period and initialization status,
 * function and detail permissions for the current user, and the click script stored for a
 * function. Most methods forward to CommonFunc or a stored-procedure wrapper. The rest open a
 * DbHelper in a using block, so the helper is disposed when the method returns. HasLimit and
 * HasMenuLimit throw instead of returning false, so a caller sees a denied function as an error.
 * SetCurrentFunc and InsertEventLog record usage for the current user.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Common
{
    public class MenuCheckService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckRPIniOver()
        {
            return CommonFunc.CheckRPIniOver();
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckFunction(string funName)
        {
            // Checks by function name against the current user's id, while CheckFunctionNo passes
            // only the number to GetLimit.
            return CommonFunc.CheckFunction(funName, CurrentUser.GetCurrentUserId());
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckFunctionNo(int funNo)
        {
            return CommonFunc.GetLimit(funNo);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckDetail(int functionNo, int detailNo)
        {
            return CommonFunc.CheckDetailLimit(functionNo, detailNo);
        }

        [WebMethod]
        public IHashObject HasLimit(int functionNo)
        {
            // On success the object always holds hasLimit = true, so callers get either true or an
            // exception, never false.
            IHashObject hashObject = new HashObject();

            // Denial throws a plain Exception with a no-permission message rather than returning a
            // result.
            if (!CommonFunc.GetLimit(functionNo))
                throw new Exception("你没有这个功能的权限，不能打开。");

            hashObject["hasLimit"] = true;
            hashObject["detailLimit"] = CommonFunc.GetDetailLimitString(functionNo);
            // GetMenuOnClick opens its own DbHelper, so this adds a separate database query after
            // the two limit lookups.
            hashObject["onClick"] = GetMenuOnClick(functionNo);
            return hashObject;
        }

        [WebMethod]
        public IHashObject HasMenuLimit(int AFunctionNo)
        {
            IHashObject hashObject = new HashObject();

            if (!CommonFunc.GetLimit(AFunctionNo))
                throw new Exception("你没有这个功能的权限，不能打开。");

            hashObject["hasLimit"] = true;
            hashObject["detailLimit"] = CommonFunc.GetDetailLimitString(AFunctionNo);
            return hashObject;
        }

        [WebMethod]
        public string GetMenuOnClick(int functionNo)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable Tb = dbHelper.ExecuteSQL(string.Format("select OnClick from T_GBL_FunctionList where FunctionNO = {0}", functionNo));
                // A null table or no row for the number gives "" instead of an exception; if
                // several rows match, only the first is used.
                if (Tb == null || Tb.Rows.Count == 0)
                    return "";
                return Tb.Rows[0]["OnClick"].ToString();
            }
        }

        [WebMethod]
        public void SetCurrentFunc(int functionno)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Keeps one counter row per user and function. The first call inserts num = 1 and
                // each later call adds 1, so three opens leave num = 3.
                string sql = @"if exists(select 1 from t_gbl_currentfunc where etypeid = @EtypeId  and FunctionNo = @FunctionNo)
                                  Update t_gbl_currentfunc set num = num + 1 where etypeid = @EtypeId and FunctionNo = @FunctionNo
                                  else
                                  Insert Into t_gbl_currentfunc(etypeid,functionno,num) values(@EtypeId, @FunctionNo, 1)";

                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@FunctionNo", functionno);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        [WebMethod]
        public void InsertEventLog(string model)
        {
            // The time is the server's local clock, sent as text with a 24-hour hour rather than
            // as a DateTime.
            SystemInfoProc.InsertEventLog(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), GlobalStaticParams.HostName,
                CurrentUser.GetCurrentUserId(), CurrentUser.GetCurrentUserName(), model);
        }


        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetWorkShopApplictionType()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"select id,fullname from T_OA_RequisitionType";

                DataTable tb = dbHelper.ExecuteSQL(sql);
                return tb;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDistributingGroups(string cmode, string lmode, string fullname, string typeid, int groupid)
        {
            // The array is filled by position, so this order must match what P_Jxc_Group expects.
            // The seventh slot is the fixed value 1059.
            object[] param = new object[7];
            int i = 0;
            param[i++] = cmode;
            param[i++] = lmode;
            param[i++] = fullname;
            param[i++] = typeid;
            param[i++] = groupid;
            param[i++] = CurrentUser.GetCurrentUserId();
            param[i++] = 1059;

            DataTable dt = OperationReportProc.P_Jxc_Group(param);

            return dt;
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool BaseIsExists()
        {
            // Any result of zero or more counts as existing; only a negative value gives false.
            return SystemInfoProc.RtBaseIsExists() >= 0;
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetDalteLinAutoLogonConfig()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select FilePath, ServerName, bRemote, RemoteHost, RemotePass From T_Gbl_AutoLogonConfig Where EtypeId = @EtypeId";
                // Reads only the row stored under the fixed EtypeId "DalteLin".
                dbHelper.AddParameter("@EtypeId", "DalteLin");
                DataTable tb = dbHelper.ExecuteSQL(sql);

                // With no config row the method returns null, so callers must check for null.
                if (tb.Rows.Count > 0)
                {
                    var cfg = DbHelper.DataTableFirstRowToObject(tb);
                    // The stored remotepass is replaced by what CommonFunc.MD5Decrypt returns for
                    // it before the object is sent.
                    cfg["remotepass"] = CommonFunc.MD5Decrypt(cfg.GetValue<string>("remotepass"));

                    var tradeAtype = CommonFunc.GetSysValue(dbHelper, "TradeAtype").Trim();
                    // The trimmed TradeAtype is kept only when CheckExists finds it in the list 0
                    // to 8; otherwise "0" is sent.
                    cfg["TradeAtype"] = CommonFunc.CheckExists(tradeAtype, "0,1,2,3,4,5,6,7,8") ? tradeAtype : "0";

                    return cfg;
                }
                else
                    return null;
            }
        }

        //判断基础档案固定资产计提期安排情况
        [WebMethod]
        [NeedSyncProxy]
        public bool HaveFixedAssetInputWorkTime()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nPeriod", CommonFunc.GetPeriod());

                DataTable tb = dbHelper.ExecuteProcedure("P_XIWA_DispWorkdays");

                // Returns true only when the procedure yields no rows for the current period, and
                // false as soon as it yields any.
                if (tb.Rows.Count > 0)
                    return false;
                else
                    return true;
            }
        }
    }
}
