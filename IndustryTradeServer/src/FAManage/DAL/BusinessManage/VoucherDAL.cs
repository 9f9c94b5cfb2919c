/*
 * Static data-access helpers for accounting vouchers and their template ("often") vouchers. The
 * read methods load voucher headers and lines, account auxiliary flags, foreign-currency settings
 * and rates, and operator-rights checks, and they map user codes to type ids. The state-changing
 * methods create, recreate or delete, void, red-reverse, audit, unaudit, mark as error and
 * cashier-sign a voucher. Each one calls a stored procedure and turns its integer return value
 * into an IHashObject carrying @ErrorCode and, usually, @ErrorMessage. Every method opens its own
 * DbHelper inside a using block, so no connection, parameter or transaction is shared between
 * calls. P_CW_GetCheckE serves audit, unaudit, error marking and cashier signing, with a different
 * mode letter for each.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    /// <summary>
    /// 凭证相关数据访问(D)
    /// </summary>
    public static class VoucherDAL
    {


        #region 凭证+月末处理

        /// <summary>
        /// 装载凭证数据
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadVoucherData(int vchcode)
        {
            // Each call gets its own helper from AppUtils.CreateDBHelper, scoped to this using
            // block, so parameters added here never reach another method.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Vchcode", vchcode);
                // The header comes wholly from P_CW_LoadDlyNdx, and its columns are whatever that
                // procedure selects for the voucher code.
                return db.ExecuteProcedure("P_CW_LoadDlyNdx");
            }
        }

        /// <summary>
        /// 装载常用凭证数据
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadOftenVoucherData(int id, string date)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Builds a header shaped like a real voucher's from a template row. The template
                // id comes back as Vchcode, the caller's date is echoed as Date, and draft is
                // fixed at 2. Through the LEFT JOIN and ISNULL, a template whose vtid matches no
                // voucher type still returns a row, with empty vtname and vtshortname. An unknown
                // id returns an empty table.
                string SQLStr =
                    @"SELECT d.id as Vchcode, @Date as Date , 2 as draft,
                                d.accessoryqty as attach , ISNULL(v.vtname, '') AS vtname,  
                                ISNULL(v.vtshortname, '') AS vtshortname, v.vtid as counttype
                                FROM T_CW_OftenVoucher d LEFT JOIN T_GBL_vouchertype v ON d.vtid = v.vtid  
                                where d.id = @Id";
                // The date is bound exactly as passed, so the Date column holds the caller's text
                // unchanged.
                db.AddParameter("@Date", date);
                db.AddParameter("@Id", id);
                return db.ExecuteSQL(SQLStr);
            }
        }

        /// <summary>
        /// 装载凭证tab一栏数据
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadVoucherRowsData(int vchcode)
        {
            // Unlike the template variant, lines of a stored voucher come entirely from
            // P_CW_LoadDly.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Vchcode", vchcode);
                return db.ExecuteProcedure("P_CW_LoadDly");
            }
        }

        /// <summary>
        /// 装载常用凭证tab一栏数据
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadOftenVoucherRowsData(int id, string date)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The period picks which exchange rate is joined below. If the date cannot be
                // turned into a period (DateToPeriod gives 0), the current period from GetPeriod
                // is used instead.
                int period = CommonFunc.DateToPeriod(date);
                if (period == 0)
                    period = CommonFunc.GetPeriod();

                // Each template line comes back with its account path joined by '→' and foreign
                // amounts derived by dividing by the period's rate. For example, debittotal 700 at
                // Rate 7 gives wdebittotal 100. A missing or zero rate yields 0 rather than a
                // division by zero. Because the joins are outer, lines whose account has no
                // currency or no rate for the period are still returned, with null currency
                // columns.
                string SQLStr =
                    @"SELECT ov.summary as comment, ov.dlyid, ov.id as vchcode, ov.atypeid,ov.debittotal,ov.lendtotal,
                                dbo.fn_CW_AtypePath(ov.atypeid, '→') as atypename, a.usercode as ausercode
                                ,a.CheckWaiBiID, r.Rate as wRate, w.Name as WFullName, w.Flat, w.MaxError 
                                , case when isnull(r.Rate, 0)=0 then 0 else ov.debittotal/r.Rate end as wdebittotal 
                                , case when isnull(r.Rate, 0)=0 then 0 else ov.lendtotal/r.Rate end as wlendtotal 
                                FROM T_CW_OftenVouchers ov 
                                    LEFT JOIN dbo.atypecw a ON ov.atypeid = a.typeid 
                                    left join T_CW_Waibi w on a.CheckWaibiID = w.ForeignID 
                                    Left Outer join T_CW_WaibiRate r on w.ForeignID = r.ForeignID and r.Period = @Period
                                WHERE ov.id = @Id";

                db.AddParameter("@Period", period);
                db.AddParameter("@Id", id);
                return db.ExecuteSQL(SQLStr);
            }
        }

        /// <summary>
        /// 装载凭证类别数据
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadVoucherType()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Lists only the voucher types whose GroupNo equals the system value vtGroupNo,
                // passed through unconverted.
                string SQLStr = "Select vtid, vtName, vtShortName from T_GBL_VoucherType where GroupNo = @GroupNo";
                db.AddParameter("@GroupNo", CommonFunc.GetSysValue("vtGroupNo"));
                return db.ExecuteSQL(SQLStr);
            }
        }

        /// <summary>
        /// 获取科目标志信息
        /// </summary>
        /// <returns></returns>
        public static DataRow GetATypeAssistantFlag(string typeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Reads the account's Check* switches and its CustomItemSelect string in one row.
                // These are the same columns that decide which auxiliary inputs a voucher line
                // needs.
                string SQLStr =
                    @"Select CheckDep, checkBtype, checkEtype, checkQty, checkClient, 
                                      CheckMtype, CheckJtype, CheckCash, CheckWaiBi, CheckWaibiId, CustomItemSelect 
                                 From Atypecw Where TypeID = @TypeId";

                db.AddParameter("@TypeId", typeid);
                DataTable dt = db.ExecuteSQL(SQLStr);
                // An unknown account gives a detached blank row with the query's columns rather
                // than null, so callers can index any flag column without a null check. Compare
                // GetATypeInfo, which returns null.
                return dt.Rows.Count == 0 ? dt.NewRow() : dt.Rows[0];
            }
        }

        /// <summary>
        /// Returns the currency id, name, Flat, MaxError and the given period's rate for one
        /// account. The account must have CheckWaiBi = 1 and a matching T_CW_Waibi row, because of
        /// the inner join; otherwise the table is empty. Rate is null when no rate is stored for
        /// that period.
        /// </summary>
        public static DataTable GetForeignCurrencyInfo(int period, string atypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql =
                    @"select a.CheckWaiBiID, r.Rate, w.Name, w.Flat, w.MaxError 
                                from AtypeCW a inner join T_CW_Waibi w on a.CheckWaibiID = w.ForeignID 
                                     Left Outer join T_CW_WaibiRate r on w.ForeignID = r.ForeignID and r.Period = @Period
                               where a.TypeID = @TypeId and a.CheckWaiBi = 1";

                db.AddParameter("@Period", period);
                db.AddParameter("@TypeId", atypeId);

                return db.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 凭证中各个tab一栏项目是否在有权限范围内
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public static bool DlyHasBaseRights(int vchcode, string operatorId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Yields 1 when any line of the voucher names a BtypeId that is not in the set
                // returned by dbo.GetUserBrights for the operator, and 0 otherwise. Lines with a
                // null or empty BtypeId are skipped.
                string SQLStr =
                    @"if exists(Select 1 From T_CW_Dly t Where t.Vchcode = @Vchcode and IsNull(t.BtypeId, '') <> '' and 
                                            not exists(Select 1 From dbo.GetUserBrights(@OperatorId) as tt Where t.BtypeId = tt.BtypeId))
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@Vchcode", vchcode);
                db.AddParameter("@OperatorId", operatorId);
                // True therefore means every non-empty BtypeId on the voucher is within the
                // operator's set, which also holds for a voucher with no lines.
                return db.ExecuteIntSQL(SQLStr) == 0;
            }
        }

        /// <summary>
        /// Same test as DlyHasBaseRights, applied to each line's ProjectId against the DtypeId
        /// values from dbo.GetUserDrights. True means no non-empty ProjectId falls outside that
        /// set.
        /// </summary>
        public static bool DlyHasBaseDRights(int vchcode, string operatorId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string SQLStr =
                    @"if exists(Select 1 From T_CW_Dly t Where t.Vchcode = @Vchcode and IsNull(t.ProjectId, '') <> '' and 
                                            not exists(Select 1 From dbo.GetUserDrights(@OperatorId) as tt Where t.ProjectId = tt.DtypeId))
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@Vchcode", vchcode);
                db.AddParameter("@OperatorId", operatorId);
                return db.ExecuteIntSQL(SQLStr) == 0;
            }
        }

        /// <summary>
        /// 科目是不是存货
        /// </summary>
        /// <returns></returns>
        public static bool CheckAtypeIsStock(string ptypeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // True when at least one T_GoodsProp row refers to the id through PAtypeId, the
                // same test LoadGoodsAType applies to every account.
                string SQLStr =
                    @"if exists(Select 1 From T_GoodsProp Where PAtypeId = @PtypeId)
                                    Select 1
                                Else
                                    Select 0";

                db.AddParameter("@PtypeId", ptypeid);
                return db.ExecuteIntSQL(SQLStr) == 1;
            }
        }

        #region 凭证录入业务逻辑

        public static int CheckDlyLimit(int vchcode)
        {
            using (DbHelper Database = AppUtils.CreateDBHelper())
            {
                Database.AddParameter("vchcode", vchcode);
                Database.AddParameter("@szInputid", CurrentUser.GetCurrentUserId());
                Database.AddOutputParameter("@nResult", 0);

                IHashObject result;
                Database.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetSubjectLimit", out result);
                return result.GetValue("@nResult", 0);
            }
        }

        /// <summary>
        /// 生成凭证
        /// </summary>
        /// <returns></returns>
        public static IHashObject VoucherCreateDly(int vchcode, int modeNo, int originVchcode = 0)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The transaction starts before P_CW_CreateDly so that creation and every plug-in
                // procedure below commit or roll back as one unit.
                db.BeginTransaction();

                db.AddParameter("@nVchcode", vchcode);
                db.AddParameter("@nModeNo", modeNo);
                db.AddParameter("@nOriginVchcode", originVchcode);
                db.AddInputOutputParameter("@errormessage", string.Empty);

                IHashObject ret;
                // The procedure's return value is put into ret as @errorcode. Any negative value
                // rolls everything back and returns ret, which still holds the procedure's
                // @errormessage output for the caller.
                int errorCode = db.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CreateDly", out ret);

                ret["@errorcode"] = errorCode;
                if (errorCode < 0)
                {
                    CommonFunc.RollbackTransaction(db);
                    return ret;
                }

                string procName = "";
                // Plug-in save procedures named in T_Inf_PlugIn_VoucherSaveProc run after
                // creation, inside the same transaction, in the order the query returns them. Each
                // receives the voucher code and an @ErrMsg in/out parameter.
                string SQLStr = "Select ProcName From T_Inf_PlugIn_VoucherSaveProc";
                DataTable procTab = db.ExecuteSQL(SQLStr);
                for (int iRow = 0; iRow < procTab.Rows.Count; iRow++)
                {
                    procName = procTab.Rows[iRow]["procname"].ToString();
                    db.AddParameter("@nVchCode", vchcode);
                    db.AddInputOutputParameter("@ErrMsg", "");
                    errorCode = db.ExecuteOutputParameterProcedureAndReturnValue(procName, out ret);
                    ret["@errorcode"] = errorCode;
                    // The plug-in's @ErrMsg is copied to @errormessage so callers read the same
                    // key whichever procedure failed.
                    ret["@errormessage"] = ret.GetValue("@ErrMsg", "");
                    // The first plug-in with a negative result undoes P_CW_CreateDly and all
                    // earlier plug-ins, and the remaining plug-ins are not run.
                    if (errorCode < 0)
                    {
                        CommonFunc.RollbackTransaction(db);
                        return ret;
                    }
                }

                CommonFunc.CommitTransaction(db);
                // On success, ret is the output set of the last procedure run. That is
                // P_CW_CreateDly's when no plug-ins are registered, otherwise the last plug-in's.
                return ret;
            }
        }

        /// <summary>
        /// 重新生成凭证
        /// </summary>
        /// <returns></returns>
        public static IHashObject VoucherCreateDlyAgain(int oldVchcode, int newVchcode)
        {
            // A newVchcode of 0 makes this call a deletion of oldVchcode. A non-zero value
            // replaces the old voucher with the new one through the same procedure.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.BeginTransaction();

                // For a deletion, the Delete log entry is written inside the transaction before
                // the procedure runs. For a replacement, the Modify entry is written only after a
                // zero return.
                if (newVchcode == 0)
                    CommonFunc.OperationLog(db, "Delete", 125, oldVchcode);
                db.AddParameter("@nOldVchcode", oldVchcode);
                db.AddParameter("@nNewVchcode", newVchcode);
                db.AddInputOutputParameter("@ErrorMessage", string.Empty);

                IHashObject ret;
                int errorCode = db.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CreateDlyAgain", out ret);
                // Only exactly 0 commits. Every other value, positive ones included, rolls back.
                if (errorCode == 0)
                {
                    if (newVchcode != 0)
                        CommonFunc.OperationLog(db, "Modify", 125, oldVchcode);
                    CommonFunc.CommitTransaction(db);
                }
                else
                    CommonFunc.RollbackTransaction(db);

                // @ErrorMessageDB keeps the procedure's own text, because the switch below may
                // overwrite @ErrorMessage with fixed wording.
                ret["@ErrorCode"] = errorCode;
                ret["@ErrorMessageDB"] = ret.GetValue<string>("@ErrorMessage");

                // For -182 and -181 the procedure's message is kept when it sent one. The other
                // listed negative codes always get fixed text, and -2 and 0 leave the message as
                // returned. Any other code gets the generic text with the code appended, but only
                // when the returned message is blank; for example, -150 with an empty message ends
                // in "(-150)".
                switch (errorCode)
                {
                    case -182:
                        if (string.IsNullOrEmpty(ret.GetValue<string>("@ErrorMessage")))
                            ret["@ErrorMessage"] = "这张凭证对应的固定资产减少，不能删除。";
                        break;
                    case -181:
                        if (string.IsNullOrEmpty(ret.GetValue<string>("@ErrorMessage")))
                            ret["@ErrorMessage"] = "这张凭证对应的固定资产增加，不能删除。";
                        break;
                    case -127:
                        ret["@ErrorMessage"] = "该凭证已经分配现金流量，不能删除，如确实需要删除，请先到现金流量数据准备中删除已分配信息。";
                        break;
                    case -126:
                        ret["@ErrorMessage"] = "这张凭证对应的固定资产变更，不能删除。";
                        break;
                    case -125:
                        ret["@ErrorMessage"] = "这张凭证对应的是固定资产计提折旧，不能删除。";
                        break;
                    case -123:
                        ret["@ErrorMessage"] = "这张凭证是业务单据合并生成的凭证，不能删除。";
                        break;
                    case -113:
                        ret["@ErrorMessage"] = "这张凭证对应有固定资产，不能删除。";
                        break;
                    case -112:
                        ret["@ErrorMessage"] = "这张凭证对应有单据，不能删除。";
                        break;
                    case -101:
                        ret["@ErrorMessage"] = "这张凭证已经审核，不能删除。";
                        break;
                    case -2:
                    case 0:
                        break;
                    default:
                        if (string.IsNullOrEmpty(ret.GetValue<string>("@ErrorMessage", string.Empty).Trim()))
                            ret["@ErrorMessage"] = string.Format("数据库操作失败，不能删除。({0})", errorCode);
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// isCancel true voids the voucher and false restores it; custom1 carries 0 for void and 1
        /// for restore. No explicit transaction is opened here.
        /// </summary>
        public static IHashObject VoucherCancel(bool isCancel, int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject lParams = new HashObject();
                lParams["custom1"] = isCancel ? 0 : 1;
                lParams["vchcode"] = vchcode;
                lParams["szetypeid"] = CurrentUser.GetCurrentUserName();
                lParams["date"] = CurrentUser.GetCurrentLogOnDate();
                // A return value of zero or more counts as success, and the matching BlankOut or
                // UnBlankOut entry is then logged.
                int errorCode = db.ExecuteReturnValueProcedure("P_CW_SetCancel", lParams);

                //成功的话，进行操作日志记录
                if (errorCode >= 0)
                    if (isCancel)
                        CommonFunc.OperationLog(db, "BlankOut", 125, vchcode);
                    else
                        CommonFunc.OperationLog(db, "UnBlankOut", 125, vchcode);

                IHashObject ret = new HashObject();
                ret["@ErrorCode"] = errorCode;
                // @ErrorMessage is filled whatever errorCode is, success included, so callers must
                // test @ErrorCode before showing the text.
                if (isCancel)
                {
                    string msg = string.Empty;
                    // Math.Abs maps 9528 and -9528, and likewise 9530 and -9530, to the same
                    // message. Every other value falls to the generic void-failed text.
                    switch (Math.Abs(errorCode))
                    {
                        case 9528:
                            msg = "凭证已经审核，不能作废。";
                            break;
                        case 9530:
                            msg = "出纳已经签字，不能作废。";
                            break;
                        default:
                            msg = "凭证作废发生错误，可能该凭证已被删除。";
                            break;
                    }
                    ret["@ErrorMessage"] = msg;
                }
                else
                    ret["@ErrorMessage"] = "凭证恢复发生错误，可能该凭证已被删除。";
                return ret;
            }
        }

        /// <summary>
        /// Red reversal through P_CW_CreateRed using the current user name and log-on date. Only a
        /// return of 0 is logged as Red.
        /// </summary>
        public static IHashObject VoucherChargeOff(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject lParams = new HashObject();
                lParams["nvchcode"] = vchcode;
                lParams["soperator"] = CurrentUser.GetCurrentUserName();
                lParams["today"] = CurrentUser.GetCurrentLogOnDate();

                int errorCode = db.ExecuteReturnValueProcedure("P_CW_CreateRed", lParams);
                IHashObject ret = new HashObject();
                ret["@ErrorCode"] = errorCode;

                // Every non-zero code gets a message. Unlisted codes get the generic retry text
                // with the code, for example "(-5)", while 0 leaves @ErrorMessage unset.
                switch (errorCode)
                {
                    case 0:
                        CommonFunc.OperationLog(db, "Red", 125, vchcode);
                        break;
                    case -1:
                        ret["@ErrorMessage"] = "库存数量不够，不能进行红字反冲。";
                        break;
                    case -9:
                    case -109:
                        ret["@ErrorMessage"] = "数据库操作错误。";
                        break;
                    case -100:
                        ret["@ErrorMessage"] = "业务单据产生的凭证不能在此红冲，请在业务单据中处理。";
                        break;
                    case -110:
                        ret["@ErrorMessage"] = "存货已经分类或删除，不能进行红字反冲。";
                        break;
                    case -114:
                        ret["@ErrorMessage"] = "登录日期所在期间已经结账，不能红冲。";
                        break;
                    case -116:
                        ret["@ErrorMessage"] = "这张凭证已经是红冲凭证，不能再红冲。";
                        break;
                    case -117:
                        ret["@ErrorMessage"] = "该单据的凭证已经合并，不能进行红字反冲。";
                        break;
                    case -127:
                        ret["@ErrorMessage"] = "该凭证已经分配现金流量，不能红冲，如确实需要红冲，请到现金流量数据准备中删除已分配信息。";
                        break;
                    case -129:
                        ret["@ErrorMessage"] = "凭证期号不在当前账套所设置会计期间内，不能进行红冲。";
                        break;
                    case -130:
                        ret["@ErrorMessage"] = "固定资产增加凭证不能红冲。";
                        break;
                    case -131:
                        ret["@ErrorMessage"] = "固定资产折旧凭证不能红冲。";
                        break;
                    case -132:
                        ret["@ErrorMessage"] = "固定资产减值或变更凭证不能红冲。";
                        break;
                    case -173:
                        ret["@ErrorMessage"] = "当前账套已做年结存，不能再进行红冲。";
                        break;
                    default:
                        ret["@ErrorMessage"] = string.Format("红冲凭证发生错误，请稍候重试。({0})", errorCode);
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        public static IHashObject VoucherAuditing(int vchcode)
        {
            // The audit runs in this order: registered before-procedures, then P_CW_GetCheckE in
            // mode "O", then registered after-procedures, all in one transaction. Any failure
            // rolls back everything done so far.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject ret = new HashObject();

                // 审核前执行存储过程
                IList<string> beforeProcNames = new List<string>();
                IList<string> afterProcNames = new List<string>();
                // The plug-in list is read before the transaction starts. Rows whose IsBefore
                // converts to 1 run ahead of the audit, and every other row runs after it.
                string SQLStr = "Select ProcName, IsBefore From T_Inf_PlugIn_VoucherAuditProc";
                DataTable procTab = db.ExecuteSQL(SQLStr);
                for (int iRow = 0; iRow < procTab.Rows.Count; iRow++)
                {
                    if (AppUtils.ToInt32(procTab.Rows[iRow]["isbefore"]) == 1)
                        beforeProcNames.Add(procTab.Rows[iRow]["procname"].ToString());
                    else
                        afterProcNames.Add(procTab.Rows[iRow]["procname"].ToString());
                }
                db.BeginTransaction();

                string procName = null;
                IHashObject ret1 = null;

                foreach (string beforeProcName in beforeProcNames)
                {
                    procName = beforeProcName;
                    ret1 = new HashObject();
                    // Parameters are cleared before each plug-in call so none left over from an
                    // earlier procedure are sent again.
                    db.Command.Parameters.Clear();
                    db.AddParameter("@nVchCode", vchcode);
                    db.AddInputOutputParameter("@ErrMsg", "");

                    // A negative plug-in result is reported as @ErrorCode -1 with the plug-in's
                    // @ErrMsg; the plug-in's own code is not passed on.
                    var errorCode = db.ExecuteOutputParameterProcedureAndReturnValue(procName, out ret1);
                    if (errorCode < 0)
                    {
                        ret["@ErrorCode"] = -1;
                        ret["@ErrorMessage"] = ret1.GetValue("@ErrMsg", "");

                        CommonFunc.RollbackTransaction(db);
                        return ret;
                    }
                }

                IHashObject lParams = new HashObject();
                // Mode "O" with an empty date range and ifcheck false targets this single voucher.
                // The same procedure is called with other mode letters for unaudit, error marking
                // and cashier signing.
                lParams["cmode"] = "O";
                lParams["lvchcode"] = vchcode;
                lParams["startdate"] = string.Empty;
                lParams["enddate"] = string.Empty;
                lParams["operateid"] = CurrentUser.GetCurrentUserName();
                lParams["ifcheck"] = false;

                var returnValue = db.ExecuteReturnValueProcedure("P_CW_GetCheckE", lParams);
                ret["@ErrorCode"] = returnValue;
                // A negative result rolls back any before-procedure work and returns at once, so
                // after-procedures never run. Codes not listed below leave @ErrorMessage unset,
                // with only @ErrorCode to go on.
                if (returnValue < 0)
                {
                    CommonFunc.RollbackTransaction(db);
                    switch (returnValue)
                    {
                        case -101:
                            ret["@ErrorMessage"] = "操作失败，可能凭证已经被删除。";
                            break;
                        case -102:
                            ret["@ErrorMessage"] = "在数据库中未能查询到符合条件的记录。";
                            break;
                        case -113:
                            ret["@ErrorMessage"] = "审核与制单不能为同一人。";
                            break;
                        case -112:
                            ret["@ErrorMessage"] = "凭证已经审核，不能再次审核。";
                            break;
                        case -137:
                            ret["@ErrorMessage"] = "凭证的借贷方不平，不能进行审核。";
                            break;
                        case -164:
                            ret["@ErrorMessage"] = "本张凭证必须要出纳签字才能进行审核。";
                            break;
                        case -178:
                            ret["@ErrorMessage"] = "凭证已经被标记为审核出错误，不能再进行审核、记账等凭证操作。";
                            break;
                        case -184:
                            ret["@ErrorMessage"] = "凭证辅助核算项—［部门］，没有输入数据，不能进行审核。";
                            break;
                        case -185:
                            ret["@ErrorMessage"] = "凭证辅助核算项—［供应商］，没有输入数据，不能进行审核。";
                            break;
                        case -186:
                            ret["@ErrorMessage"] = "凭证辅助核算项—［个人往来］，没有输入数据，不能进行审核。";
                            break;
                        case -187:
                            ret["@ErrorMessage"] = "凭证辅助核算项—［客户］，没有输入数据，不能进行审核。";
                            break;
                        case -192:
                            ret["@ErrorMessage"] = "凭证辅助核算项—［项目］，没有输入数据，不能进行审核。";
                            break;
                        case -202:
                            ret["@ErrorMessage"] = "凭证借贷方均无数据，不能进行审核。";
                            break;
                        case -204:
                            ret["@ErrorMessage"] = "凭证已经作废，不能进行审核。";
                            break;
                    }
                    return ret;
                }

                // 审核后执行存储过程
                foreach (string afterProcName in afterProcNames)
                {
                    procName = afterProcName;
                    ret1 = new HashObject();
                    db.Command.Parameters.Clear();
                    db.AddParameter("@nVchCode", vchcode);
                    db.AddInputOutputParameter("@ErrMsg", "");

                    var errorCode = db.ExecuteOutputParameterProcedureAndReturnValue(procName, out ret1);
                    if (errorCode < 0)
                    {
                        ret["@ErrorCode"] = -1;
                        ret["@ErrorMessage"] = ret1.GetValue("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(db);
                        return ret;
                    }
                }

                // On success @ErrorMessage is empty and @ErrorCode keeps P_CW_GetCheckE's
                // non-negative value, because successful after-procedures do not overwrite it.
                ret["@ErrorMessage"] = "";
                CommonFunc.CommitTransaction(db);
                return ret;
            }
        }

        /// <summary>
        /// 反审核
        /// </summary>
        /// <returns></returns>
        public static IHashObject VoucherUnAuditing(int vchcode)
        {
            // Unaudit uses mode "U" with no transaction and no plug-in procedures. Only 0 is
            // success; every other code gets a message.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject lParams = new HashObject();
                lParams["cmode"] = "U";
                lParams["lvchcode"] = vchcode;
                lParams["startdate"] = string.Empty;
                lParams["enddate"] = string.Empty;
                lParams["operateid"] = CurrentUser.GetCurrentUserName();
                lParams["ifcheck"] = false;

                var returnValue = db.ExecuteReturnValueProcedure("P_CW_GetCheckE", lParams);
                IHashObject ret = new HashObject();
                ret["@ErrorCode"] = returnValue;
                switch (returnValue)
                {
                    case 0:
                        break;
                    case -102:
                        ret["@ErrorMessage"] = "操作失败，可能凭证已经进行了其它操作。";
                        break;
                    case -200:
                        ret["@ErrorMessage"] = "被红冲的凭证不能进行反审核操作。";
                        break;
                    case -114:
                        ret["@ErrorMessage"] = "只能反审核自己审核的凭证。";
                        break;
                    case -116:
                        ret["@ErrorMessage"] = "凭证已记账，请先反记账。";
                        break;
                    case -178:
                        ret["@ErrorMessage"] = "凭证已经被标记为审核出错误，不能进行审核、记账等凭证操作。";
                        break;
                    default:
                        ret["@ErrorMessage"] = string.Format("凭证反审核出现错误，请稍候重试。({0})", returnValue);
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns true when some line of the voucher uses an account whose CustomItemSelect turns
        /// on a custom item that is flagged in T_CW_customAtypeItem, while that line's matching
        /// CustomItem column is blank.
        /// </summary>
        public static bool SubjectNeedCustomItems(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Each row of T_CW_customAtypeItem becomes item 1, 2, 3 and so on, in the order
                // the rows are returned. An item is flagged only when NotNeed's text parses as a
                // boolean true; text that is not "True" or "False", such as "1", leaves it false.
                DataTable customs = db.ExecuteSQL("select NotNeed from T_CW_customAtypeItem");
                var lIsNotNeedItem = new System.Collections.Generic.Dictionary<int, bool>();
                int iItemIndex = 1;
                var iHasItemFlag = false;

                foreach (DataRow row in customs.Rows)
                {
                    var isNeed = false;
                    bool.TryParse(row["notneed"].ToString(), out isNeed);
                    iHasItemFlag |= isNeed;
                    lIsNotNeedItem.Add(iItemIndex, isNeed);
                    iItemIndex ++;
                }

                // When no item is flagged, no line can fail the test, so the voucher lines are
                // never queried.
                if (!iHasItemFlag)
                    return false;


                bool result = false;
                // Joins each line's supplement row, the line itself and its account, giving the
                // line's sixteen custom values alongside the account's selection string.
                string SQLStr =
                    @"select CustomItemSelect, 
                                      CustomItem1, CustomItem2, CustomItem3, CustomItem4, CustomItem5, CustomItem6, 
                                      CustomItem7, CustomItem8, CustomItem9, CustomItem10, CustomItem11, CustomItem12, 
                                      CustomItem13, CustomItem14, CustomItem15, CustomItem16 
                                 from T_CW_dlysup ,T_CW_dly, atypeCW 
                                where T_CW_dlysup.dlyorder = T_CW_dly.dlyorder and T_CW_dly.atypeid = atypeCW.typeid and T_CW_dly.vchcode = @Vchcode";

                db.AddParameter("@Vchcode", vchcode);
                var dt = db.ExecuteSQL(SQLStr);

                foreach (DataRow row in dt.Rows)
                {
                    // Item n's switch sits at character 30 - n of CustomItemSelect. Item 1 reads
                    // index 29 and item 16 reads index 14, counting back from the end of a
                    // 30-character string.
                    var lCustomItemSelect = row["customitemselect"].ToString().ToCharArray();
                    foreach (var item in lIsNotNeedItem)
                    {

                        // Because && binds tighter than ||, this skips unflagged items and also
                        // items 12 and 13, where 11 < key < 14.
                        if (!item.Value || 11 < item.Key && item.Key < 14)
                            continue;
                        var value = row[string.Format("customitem{0}", item.Key)].ToString().Trim();
                        if (string.IsNullOrEmpty(value))
                        {
                            // A blank value counts only when the account selects that item. The
                            // first such hit sets result and ends both loops.
                            if (lCustomItemSelect[30 - item.Key] == '1')
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    if (result)
                    {
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// isSetError true sends mode "E" to mark the voucher as erroneous, and false sends "Z" to
        /// clear the mark. Only 0 is success, and every failure message has the code appended.
        /// </summary>
        public static IHashObject VoucherSetError(int vchcode, bool isSetError)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject lParams = new HashObject();
                lParams["cmode"] = isSetError ? "E" : "Z";
                lParams["lvchcode"] = vchcode;
                lParams["startdate"] = string.Empty;
                lParams["enddate"] = string.Empty;
                lParams["operateid"] = CurrentUser.GetCurrentUserName();
                lParams["ifcheck"] = false;

                var returnValue = db.ExecuteReturnValueProcedure
                    ("P_CW_GetCheckE", lParams);
                IHashObject ret = new HashObject();
                ret["@ErrorCode"] = returnValue;
                switch (returnValue)
                {
                    case 0:
                        break;
                    case -101:
                        ret["@ErrorMessage"] = string.Format("操作失败，可能凭证已被删除。({0})", returnValue);
                        break;
                    case -181:
                        ret["@ErrorMessage"] = string.Format("凭证已经审核，不能再标记为出错。({0})", returnValue);
                        break;
                    case -204:
                        ret["@ErrorMessage"] = string.Format("凭证已经作废，不能再标记为出错。({0})", returnValue);
                        break;
                    default:
                        ret["@ErrorMessage"] = string.Format("凭证标错出现错误，可能凭证已经被删除。({0})", returnValue);
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns the name of the currency linked to the account. It is empty when the account has
        /// no matching currency row (IsNull) or when the scalar comes back as DBNull.
        /// </summary>
        public static string GetForeignName(string atypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql =
                    @"Select IsNull(t.Name, '') as WFullName 
                                 from AtypeCw a Left Join T_CW_Waibi t On a.CheckWaiBiId = t.ForeignId 
                                Where a.TypeId = @AtypeId";
                db.AddParameter("@AtypeId", atypeId);
                object result = db.ExecuteScalerSQL(sql);
                return Convert.IsDBNull(result) ? string.Empty : Convert.ToString(result);
            }
        }

        /// <summary>
        /// True when the account requires any of the listed auxiliary inputs. With AShowForeign, an
        /// account flagged for currency but with CheckWaibiId &lt;= 0 also counts.
        /// </summary>
        public static bool CheckSubject(string atypeId, bool AShowForeign = true)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string customCode = new string('0', 30);
                string sql = "";

                if (AShowForeign)
                    sql =
                        @"if exists(SELECT 1 FROM ATypeCW WHERE TypeID = @TypeId AND 
                                      (CheckDep = 1 OR CheckBType = 1 OR CheckEType = 1 OR CheckQty = 1 OR 
                                       CheckClient = 1 OR CheckMType = 1 OR CheckJType = 1 or (CheckWaibi = 1 AND CheckWaibiId <= 0)))
                                    Select 1
                                Else
                                    Select 0";
                else
                    sql =
                        @"if exists(SELECT 1 FROM ATypeCW WHERE TypeID = @TypeId AND 
                                      (CheckDep = 1 OR CheckBType = 1 OR CheckEType = 1 OR CheckQty = 1 OR 
                                       CheckClient = 1 OR CheckMType = 1 OR CheckJType = 1))
                                    Select 1
                                Else
                                    Select 0";

                db.AddParameter("@TypeId", atypeId);
                db.AddParameter("@CustomItemSelect", customCode);
                return db.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// isSign true sends mode "Y" to sign as cashier, and false sends "X" to remove the
        /// signature. A return of zero or more is logged as CashierSign or CashierUnSign.
        /// </summary>
        public static IHashObject VoucherCashSign(int vchcode, bool isSign)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject lParams = new HashObject();
                lParams["cmode"] = isSign ? "Y" : "X";
                lParams["lvchcode"] = vchcode;
                lParams["startdate"] = string.Empty;
                lParams["enddate"] = string.Empty;
                lParams["operateid"] = CurrentUser.GetCurrentUserName();
                lParams["ifcheck"] = false;

                int returnValue = db.ExecuteReturnValueProcedure("P_CW_GetCheckE", lParams);
                IHashObject ret = new HashObject();
                ret["@ErrorCode"] = returnValue;
                
                //成功的话，进行操作日志记录
                if (returnValue >= 0)
                    if (isSign)
                        CommonFunc.OperationLog(db, "CashierSign", 125, vchcode);
                    else
                        CommonFunc.OperationLog(db, "CashierUnSign", 125, vchcode);

                switch (returnValue)
                {
                    case 0:
                        break;
                    case -184:
                        ret["@ErrorMessage"] = "凭证辅助核算项目—［部门］，没有输入数据，不能进行出纳签字。";
                        break;
                    case -185:
                        ret["@ErrorMessage"] = "凭证辅助核算项目—［供应商］，没有输入数据，不能进行出纳签字。";
                        break;
                    case -186:
                        ret["@ErrorMessage"] = "凭证辅助核算项目—［个人往来］，没有输入数据，不能进行出纳签字。";
                        break;
                    case -187:
                        ret["@ErrorMessage"] = "凭证辅助核算项目—［客户］，没有输入数据，不能进行出纳签字。";
                        break;
                    case -192:
                        ret["@ErrorMessage"] = "凭证辅助核算项目—［项目］，没有输入数据，不能进行出纳签字。";
                        break;
                    case -204:
                        ret["@ErrorMessage"] = "凭证已经被作废，不能进行出纳签字。";
                        break;
                    case -205:
                        ret["@ErrorMessage"] = "凭证已经记账，不能取消出纳签字。";
                        break;
                    default:
                        // Unlisted codes get a message whose wording depends on whether signing or
                        // unsigning was attempted.
                        ret["@ErrorMessage"] = string.Format("{0}，可能凭证已被删除。", isSign ? "出纳签字失败" : "取消出纳签字失败");
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// 单据合并生成凭证
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="originVchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static IHashObject ImportVoucherData(int mode, int originVchcode, int vchtype)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Passes the mode, source voucher, voucher type and the current user's name and
                // log-on date to P_CW_InnerVoucher. ErrorMessage is sent empty and comes back in
                // the output set.
                IHashObject lParams = new HashObject();
                lParams["ModeNo"] = mode;
                lParams["Vchcode"] = originVchcode;
                lParams["Vchtype"] = vchtype;
                lParams["szEtypeID"] = CurrentUser.GetCurrentUserName();
                lParams["szEndDate"] = CurrentUser.GetCurrentLogOnDate();
                lParams["ErrorMessage"] = string.Empty;

                IHashObject lRetPars;
                int errorCode = db.ExecuteOutputParameterProcedureAndReturnValue
                                    ("P_CW_InnerVoucher", out lRetPars, lParams);
                // The return value is added to the output set unmapped, so callers must interpret
                // @ErrorCode and read ErrorMessage themselves.
                lRetPars["@ErrorCode"] = errorCode;
                return lRetPars;
            }
        }

        /// <summary>
        /// 将现有凭证保存到自动生成表格
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="originVchcode"></param>
        /// <returns></returns>
        public static int ConvertVoucherData(int mode, int originVchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject lParams = new HashObject();
                lParams["nMode"] = mode;
                lParams["OldVchCode"] = originVchcode;

                // Returns P_CW_ConverVchcode's return value unchanged, with no message mapping and
                // no explicit transaction.
                return db.ExecuteReturnValueProcedure("P_CW_ConverVchcode", lParams);
            }
        }

        /// <summary>
        /// 存货科目列表
        /// </summary>
        /// <returns></returns>
        public static DataTable LoadGoodsAType()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Lists every account id referred to by at least one t_GoodsProp row through
                // PATYPEID.
                string SQLStr =
                    @"SELECT TypeId FROM dbo.ATypeCW AS t WHERE EXISTS (SELECT 1 FROM dbo.t_GoodsProp WHERE PATYPEID = t.typeid)";
                return db.ExecuteSQL(SQLStr);
            }
        }

        /// <summary>
        /// 从凭证中读取科目的借贷方合计
        /// </summary>
        public static DataRow GetATypeBalanceByVoucher(string atypeId, int vchcode, IHashObject param)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Each optional filter becomes a LIKE prefix. "A01" becomes "A01%", matching A01
                // and any id beginning with it. A missing, empty or "00000" value becomes "%",
                // which matches any non-null value, so only lines with a null in that column are
                // excluded.
                string btypeId = param.GetValue<string>("BtypeId", "");
                string dtypeId = param.GetValue<string>("DtypeId", "");
                string etypeId = param.GetValue<string>("EtypeId", "");
                string mtypeId = param.GetValue<string>("MtypeId", "");

                btypeId = !string.IsNullOrEmpty(btypeId) && !btypeId.Equals("00000") ? btypeId + "%" : "%";
                dtypeId = !string.IsNullOrEmpty(dtypeId) && !dtypeId.Equals("00000") ? dtypeId + "%" : "%";
                etypeId = !string.IsNullOrEmpty(etypeId) && !etypeId.Equals("00000") ? etypeId + "%" : "%";
                mtypeId = !string.IsNullOrEmpty(mtypeId) && !mtypeId.Equals("00000") ? mtypeId + "%" : "%";

                // Sums local, foreign and quantity amounts of the account's lines on this voucher.
                // Because there is no GROUP BY and ISNULL turns an empty sum into 0, exactly one
                // row comes back even when no lines match. The DtypeId filter is applied to the
                // ProjectId column.
                string SQLStr =
                    @"SELECT ISNULL(SUM(debittotal), 0) AS debittotal, ISNULL(SUM(lendtotal), 0) AS lendtotal,
                                    ISNULL(SUM(wdebittotal), 0) AS wdebittotal, ISNULL(SUM(wlendtotal), 0) AS wlendtotal,
                                    ISNULL(SUM(debitqty), 0) AS debitqty, ISNULL(SUM(lendqty), 0) AS lendqty
                                FROM dbo.T_CW_Dly WHERE vchcode = @Vchcode AND atypeid = @AtypeId
                                    and BtypeId like @BtypeId
                                    and ProjectId like @ProjectId
                                    and EtypeId like @EtypeId
                                    and MtypeId like @MtypeId";

                db.AddParameter("@Vchcode", vchcode);
                db.AddParameter("@AtypeId", atypeId);
                db.AddParameter("@BtypeId", btypeId);
                db.AddParameter("@ProjectId", dtypeId);
                db.AddParameter("@EtypeId", etypeId);
                db.AddParameter("@MtypeId", mtypeId);

                return db.ExecuteFirstRowSQL(SQLStr);
            }
        }

        public static bool VoucherTypeIsExists(int voucherType)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string SQLStr =
                    @"if exists(Select 1 From T_GBL_VoucherType Where GroupNo = @GroupNo and VtId = @VtId)
                                    Select 1
                                Else
                                    Select 0";

                // Here the group number is converted to an int before binding, whereas
                // LoadVoucherType binds the raw system value.
                db.AddParameter("@GroupNo", AppUtils.ToInt32(CommonFunc.GetSysValue("vtGroupNo")));
                db.AddParameter("@VtId", voucherType);
                // The scalar is cast straight to int, so the query must return the 1 or 0 selected
                // above.
                return (int)db.ExecuteScalerSQL(SQLStr) == 1;
            }
        }

        public static string GetATypeIdByCode(string userCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Looks up an account typeid by user code among rows with SonNum = 0. The same
                // pattern is repeated below for departments, employees, BType, JType and MType.
                string SQLStr = @"Select Top 1 typeid From dbo.AtypeCW Where UserCode = @UserCode AND SonNum = 0";
                db.AddParameter("@UserCode", userCode);
                return (string)db.ExecuteScalerSQL(SQLStr);
            }
        }

        public static string GetDepartmentIdByCode(string userCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string SQLStr = @"Select Top 1 typeid From dbo.Department Where UserCode = @UserCode AND SonNum = 0";
                db.AddParameter("@UserCode", userCode);
                return (string)db.ExecuteScalerSQL(SQLStr);
            }
        }

        public static string GetEmployeeIdByCode(string userCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string SQLStr = @"Select Top 1 typeid From dbo.Employee Where UserCode = @UserCode AND SonNum = 0";
                db.AddParameter("@UserCode", userCode);
                return (string)db.ExecuteScalerSQL(SQLStr);
            }
        }

        public static string GetBTypeIdByCode(string userCode, bool isClient)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // isClient picks rows with IsClient 1 or 0, so the same user code can resolve
                // differently for the two kinds.
                string SQLStr =
                    @"Select Top 1 typeid From dbo.BType Where UserCode = @UserCode AND IsClient = @IsClient AND SonNum = 0";
                db.AddParameter("@UserCode", userCode);
                db.AddParameter("@IsClient", isClient ? 1 : 0);
                return (string)db.ExecuteScalerSQL(SQLStr);
            }
        }

        public static string GetSettleIdByCode(string userCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string SQLStr = @"Select Top 1 typeid From dbo.JType Where UserCode = @UserCode AND SonNum = 0";
                db.AddParameter("@UserCode", userCode);
                return (string)db.ExecuteScalerSQL(SQLStr);
            }
        }

        public static string GetMTypeIdByCode(string userCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string SQLStr = @"Select Top 1 typeid From dbo.MType Where UserCode = @UserCode AND SonNum = 0";
                db.AddParameter("@UserCode", userCode);
                return (string)db.ExecuteScalerSQL(SQLStr);
            }
        }

        /// <summary>
        /// Returns quantity unit and currency settings for one account. The LEFT JOIN leaves the
        /// currency columns null when no currency matches.
        /// </summary>
        public static DataRow GetATypeInfo(string typeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string SQLStr =
                    @"Select a.QtyUnit, a.CheckWaiBi, a.CheckWaiBiID, w.Name, w.Flat, w.MaxError 
                                FROM dbo.AtypeCW a LEFT JOIN T_CW_Waibi w on a.CheckWaibiID = w.ForeignID 
                                Where a.TypeID = @TypeId";
                db.AddParameter("@TypeId", typeId);
                DataTable dt = db.ExecuteSQL(SQLStr);
                // Unlike GetATypeAssistantFlag, an unknown account gives null, so callers must
                // check for null before reading columns.
                return dt.Rows.Count == 0 ? null : dt.Rows[0];
            }
        }

        #endregion

        #endregion
    }
}
