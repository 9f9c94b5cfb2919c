/*
 * Serves the month-end closing page of the period ledger. Initialize fills the page context with
 * the current period label, three system flags and a list of bill type names. Most web methods are
 * read-only checks the client can run before closing: period dates, rights, the count of bills
 * with Draft 4, and whether bills of several kinds are still left unprocessed in the current
 * period. FinalAccounts performs the close in one transaction, and AutoImproveBillChangePrice runs
 * a separate adjustment in its own transaction. Each method opens its own DbHelper, so calls share
 * no connection or transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// MonthFinalSettleAccountsService 的摘要说明
    /// </summary>
    public class MonthFinalSettleAccountsService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["label"] = String.Format("当前进销存期间:" + MonthCommon.GetCurrentJxcPeriodSix());
            this.Context["AutoImprove"] = CommonFunc.GetSysCon(166);
            this.Context["CostCarryOver"] = CommonFunc.GetSysCon(167);                  //成本结转控制
            // The visibility flag is the negation of setting 97, so the cost carry-over control is
            // shown only when that setting is off.
            this.Context["CostCarryOverVisible"] = !CommonFunc.GetSysCon(97);
            this.Context["BillName"] = GetAccountBillName();
        }

        /// <summary>
        /// Builds one string of voucher type names joined by "、". FOR XML PATH yields "、A、B", and
        /// STUFF removes the first character to give "A、B". Returns "" when no row comes back; a
        /// NULL result also becomes "" through DBNull.ToString.
        /// </summary>
        private string GetAccountBillName()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sqlTmp = @"Select Stuff((Select '、' + Name
                                From dbo.GetVchtype()
                                Where Vchtype > 0 and Sonnum = 0 and Version in ('e', 'em') and Deleted = 0 and Vchtype not in (210002, 210003)
                                   and ParVchtype in (11,45,16,141,9,21,25,30,26,172,173,174,176,182,183,184,189,196,212,213,214) {0}
                                Order By Vchtype For Xml Path('')), 1, 1, '') as VchName";
                bool single = false;
                string strVchtype = "";
                // single is false at both checks, so the exclusion list always ends up as "182,
                // ... 214, 172, 173, 174, 176".
                if (!single)
                    strVchtype += "182, 183, 184, 189, 196, 212, 213, 214";
                single = false;
                if (!single)
                    strVchtype += ", 172, 173, 174, 176";

                // The exclusion fills the {0} slot, so these child types are dropped even though
                // their parent types are in the ParVchtype list.
                string sql = string.Format(sqlTmp, string.Format(" and Vchtype not in ({0})", strVchtype));
                // The lookup by "vchname" finds the VchName alias because DataRow column names are
                // matched without regard to case.
                DataRow row = CommonFunc.ExecuteFirstRowSQL(db, sql);
                if (row != null)
                    return row["vchname"].ToString();
                return "";
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetPeriodToStartDate()
        {
            return CommonFunc.CurrJxcPeriodToStartDate();
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetPeriodToEndDate()
        {
            return CommonFunc.CurrJxcPeriodToEndDate();
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool GetCostCaculateRight()
        {
            //成本计算的权限号
            const int nCostCaculateRight = 2110;
            // Returns whether the current user holds right 2110.
            return CommonFunc.GetLimit(nCostCaculateRight);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetAllotBill()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Finds a saved (draft 2) type-174 bill in the current period that has no saved
                // row in scgatheringdly. With no ORDER BY, which match comes first is up to the
                // server. Inside the verbatim string, '''' is the SQL literal for one apostrophe,
                // so a NULL number comes back as "'".
                string sql = @"select isnull(number,'''') as number from dlyndx 
                                where vchcode not in (select vchcode from scgatheringdly where draft  = 2) and  draft = 2 and vchtype = 174 and  period = @Period";
                db.AddParameter("@Period", CommonFunc.GetJxcPeriod());
                DataTable dataTable = db.ExecuteSQL(sql);
                if (dataTable.Rows.Count == 0)
                {
                    // An empty string tells the client that no such bill is pending.
                    return string.Empty;
                }
                return dataTable.Rows[0]["number"].ToString();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetCommissionBill()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Same check as GetAllotBill, but for type-184 bills that have no saved row in
                // GatheringdlyWeiWai2.
                string sql = @"select isnull(number, '''') as number from dlyndx where vchcode
                                 not in(select vchcode from GatheringdlyWeiWai2 where draft  = 2) and  draft = 2 and vchtype = 184 and
                                 period = @Period";
                db.AddParameter("@Period", CommonFunc.GetJxcPeriod());
                DataTable dataTable = db.ExecuteSQL(sql);
                if (dataTable.Rows.Count == 0)
                {
                    return string.Empty;
                }
                return dataTable.Rows[0]["number"].ToString();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetBuildSplitBill()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Here the link is SourceVchcode in SplitGatheringDly, because type-16 bills are
                // matched by their source voucher code and not by their own.
                string sql = @"select isnull(number,'''') as number from dlyndx where vchcode
                                 not in(select SourceVchcode from SplitGatheringDly where draft  = 2) and  draft = 2 and vchtype = 16 and
                                 period = @Period";
                db.AddParameter("@Period", CommonFunc.GetJxcPeriod());
                DataTable dataTable = db.ExecuteSQL(sql);
                if (dataTable.Rows.Count == 0)
                {
                    return string.Empty;
                }
                return dataTable.Rows[0]["number"].ToString();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetInAllot()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Selects bills holding a saved type-37 line with usedtype '1' that no saved
                // type-38 line references as Sourcedlyorder. Accounts listed in DifAtype for type
                // 37 and fee type '00005' are skipped. Here a NULL number becomes an empty string.
                string sql = @"select isnull(number,'') as number from dlyndx where vchcode in
                             (select vchcode from dlya where vchtype = 37 and usedtype = '1' and dlyorder not in(select Sourcedlyorder from dlya where vchtype = 38 and usedtype = '1' and draft = 2)
                             and atypeid not in(select atype from DifAtype where VchType=37 AND FeeTypeID='00005')
                             and draft = 2 and period = @Period)";
                db.AddParameter("@Period", CommonFunc.GetJxcPeriod());
                DataTable dataTable = db.ExecuteSQL(sql);
                if (dataTable.Rows.Count == 0)
                {
                    return string.Empty;
                }
                return dataTable.Rows[0]["number"].ToString();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetNoAuditing()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Each Draft 4 row in the six index tables adds one row to the union. UNION ALL
                // keeps duplicates, so the outer count is the total across all tables, and "0" is
                // returned when there are none.
                string sql = @"SELECT isnull(count(*), 0) as count FROM 
                                (
                                    SELECT 1 AS count FROM dlyndx where Draft = 4 and Period = @Period
                                    UNION ALL
                                    SELECT 1 AS count FROM dbo.DlyndxSC WHERE Draft = 4 AND Period = @Period
                                    UNION ALL
                                    SELECT 1 AS count FROM dbo.DlyndxOrder WHERE Draft = 4 AND Period = @Period
                                    UNION ALL
                                    SELECT 1 AS count FROM dbo.T_XunJia_DlyNdx WHERE Draft = 4 AND Period = @Period
                                    UNION ALL
                                    SELECT 1 AS count FROM dbo.DlyNdxCheck WHERE Draft = 4 AND Period = @Period
                                    UNION ALL
                                    SELECT 1 AS count FROM dbo.DlyNdxGX WHERE Draft = 4 AND Period = @Period
                                )t";
                db.AddParameter("@Period", CommonFunc.GetJxcPeriod());
                return db.ExecuteIntSQL(sql).ToString();
            }
        }

        /// <summary>
        /// 判断用户是否具用权限
        /// </summary>
        /// <param name="FuncNo">模块编号</param>
        [WebMethod]
        [NeedSyncProxy]
        public bool GetAuditingCenterRights(int FuncNo)
        {
            return CommonFunc.GetLimit(FuncNo);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetDetailLimitString(int FuncNo)
        {
            return CommonFunc.GetDetailLimitString(FuncNo);
        }

        [NeedSyncProxy]
        [WebMethod]
        public int GetCheckJxcCheckOut()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Returns the procedure's return value as it is.
                return db.ExecuteReturnValueProcedure("P_Jxc_CheckJxcCheckOut");
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public void SetSysCon(int conId, bool value)
        {
            CommonFunc.SetSysCon(conId, value);
        }

        /// <summary>
        /// Keeps only the comma-separated parts that parse as long after trimming spaces and
        /// quotes. For example, "'12', 34,abc" becomes "12,34", and null or "" becomes "". Only
        /// these integers reach the IN list in FinalAccounts.
        /// </summary>
        private static string ToVchcodeList(string vchcodes)
        {
            List<string> codes = new List<string>();
            foreach (string part in (vchcodes ?? "").Split(','))
            {
                long code;
                if (long.TryParse(part.Trim().Trim('\''), out code))
                    codes.Add(code.ToString());
            }
            return string.Join(",", codes.ToArray());
        }

        /// <summary>
        /// Runs the month-end close in one transaction: registered before-procedures, then
        /// P_Jxc_JxcCheckOut, then registered after-procedures and an optional cost flag update. It
        /// commits only if every step passes, and returns the close procedure's code.
        /// </summary>
        [WebMethod]
        public int FinalAccounts(int nAutoBuildAllot, string dateTime, string svchcodestring)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.BeginTransaction();
                try
                {
                    //进销存检查接口
                    int nReturnValue = 0;
                    IHashObject hashOutParam;
                    IList<string> beforeProcIList = new List<string>();
                    IList<string> afterProcIList = new List<string>();
                    // Plug-in procedures are read from a table. Rows with IsBefore 1 run before
                    // the close and all other rows run after it, each in the order returned.
                    const string sql = @"Select ProcName, IsBefore From T_Inf_PlugIn_JxcCheckOut";
                    DataTable dt = db.ExecuteSQL(sql);
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                            beforeProcIList.Add(dt.Rows[i]["procname"].ToString());
                        else
                            afterProcIList.Add(dt.Rows[i]["procname"].ToString());
                    }
                    foreach (string procName in beforeProcIList)
                    {
                        hashOutParam = new HashObject();
                        // Parameters are cleared on each pass, so arguments from the previous
                        // plug-in call do not carry over.
                        db.Command.Parameters.Clear();
                        db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        db.AddParameter("@LogonDate", CurrentUser.GetCurrentLogOnDate());
                        db.AddInputOutputParameter("@ErrMsg", "");
                        nReturnValue = db.ExecuteOutputParameterProcedureAndReturnValue(procName, out hashOutParam);
                        // A negative return rolls back and throws the procedure's @ErrMsg. The
                        // catch below receives it and rethrows the same message.
                        if (nReturnValue < 0)
                        {
                            CommonFunc.RollbackTransaction(db);
                            throw new Exception(hashOutParam.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    //日结
                    object[] args = new object[2];
                    args[0] = dateTime;
                    args[1] = CurrentUser.GetCurrentUserName();
                    // The date and the user name are passed positionally to the close procedure.
                    int nCheckOutValue = db.ExecuteReturnValueProcedure("P_Jxc_JxcCheckOut", args);
                    // A negative close code rolls back and is returned to the caller unchanged,
                    // and no after-procedures run.
                    if (nCheckOutValue >= 0)
                    {
                        //进销存检查接口
                        foreach (string procName in afterProcIList)
                        {
                            hashOutParam = new HashObject();
                            db.Command.Parameters.Clear();
                            db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                            db.AddParameter("@LogonDate", CurrentUser.GetCurrentLogOnDate());
                            db.AddInputOutputParameter("@ErrMsg", "");
                            nReturnValue = db.ExecuteOutputParameterProcedureAndReturnValue(procName, out hashOutParam);
                            if (nReturnValue < 0)
                            {
                                CommonFunc.RollbackTransaction(db);
                                throw new Exception(hashOutParam.GetValue<string>("@ErrMsg", ""));
                            }
                        }
                        // "0" means no bill codes were sent. Otherwise the products on the listed
                        // DlyOther bills get CalcCost and MonthCalcCost set to 1.
                        if (svchcodestring != "0")
                        {
                            string vchcodeList = ToVchcodeList(svchcodestring);
                            if (vchcodeList != "")
                            {
                                string sqlstr = @"UPDATE P SET p.CalcCost = 1, p.MonthCalcCost = 1
            	                            FROM Ptype p INNER JOIN DlyOther bill ON p.typeID = bill.PtypeID
            	                            WHERE bill.Vchcode in (" + vchcodeList + ")";

                                db.Command.Parameters.Clear();
                                db.ExecuteNonQuerySQL(sqlstr);
                            }
                        }
                        // The commit comes last so that the after-procedures and the flag update
                        // succeed or fail together with the close.
                        CommonFunc.CommitTransaction(db);
                    }
                    else
                        CommonFunc.RollbackTransaction(db);
                    return nCheckOutValue;
                }
                catch (Exception ex)
                {
                    CommonFunc.RollbackTransaction(db);
                    // An error whose message contains 溢出 ("overflow") is turned into the code -20.
                    // Any other error is rethrown with its message only.
                    if (ex.Message.Contains("溢出"))
                        return -20;
                    else
                    throw new Exception(ex.Message);
                }
            }
        }

        [WebMethod]
        public DataTable AutoImproveBillChangePrice(int nAutoBuildAllot)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // When nAutoBuildAllot is 0, it returns null before any transaction is opened.
                if (nAutoBuildAllot == 0)
                    return null;
                db.BeginTransaction();
                DefaultRetData retData = new DefaultRetData();

                int nPeriod = CommonFunc.GetJxcPeriod();

                db.AddParameter("@Period", nPeriod);        //期间
                // The procedure gets the period, that period's end date and the current user name.
                db.AddParameter("@szDate", CommonFunc.GetPeriodToEndDate(nPeriod));     //进销存结帐日期
                db.AddParameter("@szInputNo", CurrentUser.GetCurrentUserName());

                DataTable dt = null;

                bool hasErrMsg = false;
                try
                {
                    dt = db.ExecuteProcedure("P_JXC_JXCCheckOutAutoImprove");

                    foreach (DataRow row in dt.Rows)
                    {
                        // The second column of each returned row holds a message. Any non-empty
                        // value means the adjustment must be rolled back.
                        if (row[1].ToString() != "")
                        {
                            hasErrMsg = true;
                            break;
                        }
                    }
                    if (hasErrMsg)
                    {
                        CommonFunc.RollbackTransaction(db);
                        // The table is returned on rollback too, so the client can show the
                        // messages.
                        return dt;
                    }
                    else
                    {
                        CommonFunc.CommitTransaction(db);
                        return dt;
                    }
                }
                catch (Exception ex)
                {
                    CommonFunc.RollbackTransaction(db);
                    // The transaction is rolled back and the error is rethrown with the prefix
                    // "自动调整失败:" ("automatic adjustment failed:").
                    throw new Exception("自动调整失败:" + ex.Message);
                }
            }
        }
    }
}
