/*
 * Static data-access helpers for accounting vouchers, voucher lines, period closing and the
 * profit-and-loss transfer setup. Most methods open a DbHelper with AppUtils.CreateDBHelper in a
 * using block, so each call gets its own short-lived helper. Each binds caller values, often read
 * by key from an IHashObject, as named parameters and runs one stored procedure or SQL statement.
 * Results come back as an int code, a bool, a DataTable, or a HashObject that holds return codes
 * and output parameters under fixed keys. The methods share no state. P_CW_GetZFDlyNdxList is the
 * exception: it runs on a helper the caller passes in and leaves that helper open.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    public static class BusinessManageDAL
    {
        /// <summary>
        /// Asks CommonFunc.GetLimit, on a fresh helper, whether the current user holds the
        /// permission tied to formID, and returns its answer unchanged.
        /// </summary>
        public static bool GetLimit(int formID)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return CommonFunc.GetLimit(dbHelper, formID);
            }
        }//用户取得记账凭证修改权限（按照表T_Sys_Limit中对应的MenuId对人员权限类型分配使用）

        /// <summary>
        /// Inserts a voucher header by passing the caller's hash fields to P_CW_insertdlyndxcw and
        /// returns that procedure's return value. Every field except szTemp1 and szTemp2 is read
        /// without a default, so the caller must supply each key; the two temp fields fall back to
        /// an empty string.
        /// </summary>
        public static int P_CW_insertdlyndxcw(IHashObject obj)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Date", obj.GetValue<string>("Date"));
                dbHelper.AddParameter("@modeno", obj.GetValue<int>("modeno"));
                dbHelper.AddParameter("@OriginVchcode", obj.GetValue<int>("OriginVchcode"));
                dbHelper.AddParameter("@VchType", obj.GetValue<int>("VchType"));
                dbHelper.AddParameter("@Summary", obj.GetValue<string>("Summary"));
                dbHelper.AddParameter("@counttype", obj.GetValue<int>("counttype"));
                dbHelper.AddParameter("@VoucherNO", obj.GetValue<int>("VoucherNO"));
                dbHelper.AddParameter("@redword", obj.GetValue<string>("redword"));
                dbHelper.AddParameter("@redold", obj.GetValue<string>("redold"));
                dbHelper.AddParameter("@Period", obj.GetValue<int>("Period"));
                dbHelper.AddParameter("@checke", obj.GetValue<string>("checke"));
                dbHelper.AddParameter("@accounte", obj.GetValue<string>("accounte"));
                dbHelper.AddParameter("@inputno", obj.GetValue<string>("inputno"));
                dbHelper.AddParameter("@draft", obj.GetValue<int>("draft"));
                dbHelper.AddParameter("@attach", obj.GetValue<int>("attach"));
                dbHelper.AddParameter("@szTemp1", obj.GetValue("szTemp1", string.Empty));
                dbHelper.AddParameter("@szTemp2", obj.GetValue("szTemp2", string.Empty));
                return dbHelper.ExecuteReturnValueProcedure("P_CW_insertdlyndxcw");
            }
        }//插入表t_cw_dlyndx

        /// <summary>
        /// Inserts one voucher line through P_CW_insertbakdlycw and returns the procedure's return
        /// value. The core fields must be present in obj. JBillNo, JDate, the sixteen CustomItem
        /// fields and the foreign-currency fields are optional and default to "" or 0.
        /// </summary>
        public static int P_CW_insertbakdlycw(IHashObject obj)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchcode", obj.GetValue<int>("vchcode"));
                dbHelper.AddParameter("@date", obj.GetValue<string>("date"));
                dbHelper.AddParameter("@period", obj.GetValue<int>("period"));
                dbHelper.AddParameter("@atypeid", obj.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@btypeid", obj.GetValue<string>("btypeid"));
                dbHelper.AddParameter("@etypeid", obj.GetValue<string>("etypeid"));
                dbHelper.AddParameter("@projectid", obj.GetValue<string>("projectid"));
                dbHelper.AddParameter("@debittotal", obj.GetValue<double>("debittotal"));
                dbHelper.AddParameter("@lendtotal", obj.GetValue<double>("lendtotal"));
                dbHelper.AddParameter("@total", obj.GetValue<double>("total"));
                dbHelper.AddParameter("@qty", obj.GetValue<double>("qty"));
                dbHelper.AddParameter("@comment", obj.GetValue<string>("comment"));
                dbHelper.AddParameter("@usedtype", obj.GetValue<string>("usedtype"));
                dbHelper.AddParameter("@vchtype", obj.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@redword", obj.GetValue<string>("redword"));
                dbHelper.AddParameter("@readonly", obj.GetValue<string>("readonly"));
                dbHelper.AddParameter("@memo", obj.GetValue<string>("memo"));
                dbHelper.AddParameter("@MTypeid", obj.GetValue<string>("MTypeid"));
                dbHelper.AddParameter("@Jtypeid", obj.GetValue<string>("Jtypeid"));
                dbHelper.AddParameter("@JBillNo", obj.GetValue<string>("JBillNo", ""));
                dbHelper.AddParameter("@JDate", obj.GetValue<string>("JDate", ""));
                dbHelper.AddParameter("@CustomItem1", obj.GetValue<string>("CustomItem1", ""));
                dbHelper.AddParameter("@CustomItem2", obj.GetValue<string>("CustomItem2", ""));
                dbHelper.AddParameter("@CustomItem3", obj.GetValue<string>("CustomItem3", ""));
                dbHelper.AddParameter("@CustomItem4", obj.GetValue<string>("CustomItem4", ""));
                dbHelper.AddParameter("@CustomItem5", obj.GetValue<string>("CustomItem5", ""));
                dbHelper.AddParameter("@CustomItem6", obj.GetValue<string>("CustomItem6", ""));
                dbHelper.AddParameter("@CustomItem7", obj.GetValue<string>("CustomItem7", ""));
                dbHelper.AddParameter("@CustomItem8", obj.GetValue<string>("CustomItem8", ""));
                dbHelper.AddParameter("@CustomItem9", obj.GetValue<string>("CustomItem9", ""));
                dbHelper.AddParameter("@CustomItem10", obj.GetValue<string>("CustomItem10", ""));
                dbHelper.AddParameter("@CustomItem11", obj.GetValue<double>("CustomItem11", 0));
                dbHelper.AddParameter("@CustomItem12", obj.GetValue<double>("CustomItem12", 0));
                dbHelper.AddParameter("@CustomItem13", obj.GetValue<int>("CustomItem13", 0));
                dbHelper.AddParameter("@CustomItem14", obj.GetValue<int>("CustomItem14", 0));
                dbHelper.AddParameter("@CustomItem15", obj.GetValue<string>("CustomItem15", ""));
                dbHelper.AddParameter("@CustomItem16", obj.GetValue<string>("CustomItem16", ""));
                dbHelper.AddParameter("@DebitForeignTotal", obj.GetValue<double>("DebitForeignTotal", 0));
                dbHelper.AddParameter("@LendForeignTotal", obj.GetValue<double>("LendForeignTotal", 0));
                // Without a supplied rate the line uses 1, so a line with no currency data is
                // treated as rate 1 and zero foreign totals.
                dbHelper.AddParameter("@RateForeign", obj.GetValue<double>("RateForeign", 1));
                // The hash key is read in lower case as "foreignid", while the parameter is named
                // @ForeignId; callers must use the lower-case key.
                dbHelper.AddParameter("@ForeignId", obj.GetValue<int>("foreignid", 0));
                // Always sent as 1 and not taken from obj.
                dbHelper.AddParameter("@RefreshForeign", 1);
                return dbHelper.ExecuteReturnValueProcedure("P_CW_insertbakdlycw");
            }
        }//插入表t_cw_dly

        public static IHashObject P_CW_CreateDlytwo(IHashObject obj)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject hashObject = new HashObject();
                dbHelper.AddParameter("@nVchcode", obj.GetValue<int>("nVchcode"));
                dbHelper.AddParameter("@nModeNo", obj.GetValue<int>("nModeNo"));
                dbHelper.AddParameter("@nOriginVchcode", obj.GetValue<int>("nOriginVchcode"));
                dbHelper.AddOutputParameter("@ErrorMessage", "");
                IHashObject resultStr;
                int returnVal = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CreateDlytwo", out resultStr);
                hashObject.Add("returnValue", returnVal);
                hashObject.Add("ErrorMessage", resultStr.GetValue<string>("@ErrorMessage", ""));
                return hashObject;
            }
        }//复制一张凭证

        /// <summary>
        /// Returns the list P_CW_GetHDSJList produces for one period, with the period passed
        /// exactly as the caller gives it.
        /// </summary>
        public static DataTable HDSYLoadGridData(int queryPeriod)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Period", queryPeriod);
                DataTable dt = dbHelper.ExecuteProcedure("P_CW_GetHDSJList");

                return dt;
            }
        }

        /// <summary>
        /// 设置某一科目的外币科目
        /// </summary>
        public static bool HDSYSetForeignAtype(string sql)
        {
            // The caller's SQL text is handed as a whole to P_GBL_ExecSQL. Success means the
            // procedure returned exactly 0; any other return value gives false.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szSQL", sql);
                return dbHelper.ExecuteReturnValueProcedure("P_GBL_ExecSQL") == 0;
            }
        }
        /// <summary>
        /// True when at least one T_CW_Dly row of voucher dlyndxRecno has UsedType 3. The SQL
        /// selects 1 or 0, so the result is only ever compared against 1.
        /// </summary>
        public static bool IsHDSY(int dlyndxRecno)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var sql = new System.Text.StringBuilder();
                sql.Append("if exists(Select 1 From T_CW_Dly Where UsedType = 3 and Vchcode = @RecNo) Select 1 Else Select 0 ");

                dbHelper.AddParameter("@RecNo", dlyndxRecno);
                return dbHelper.ExecuteIntSQL(sql.ToString()) == 1;
            }
        }

        /// <summary>
        /// Generates a red-word reversal of voucher lVchCode, stamped with the current user's
        /// log-on date and id. The operation is written to the log through CommonFunc.OperationLog
        /// on the same helper only when the procedure returns 0 or more. Negative codes are
        /// returned to the caller without logging.
        /// </summary>
        public static int P_CW_CreateRed(int lVchCode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@today", CurrentUser.GetCurrentLogOnDate());
                dbHelper.AddParameter("@nVchcode", lVchCode);
                dbHelper.AddParameter("@sOperator", CurrentUser.GetCurrentUserId());

                int iResult = dbHelper.ExecuteReturnValueProcedure("P_CW_CreateRed");
                if (iResult >= 0)
                    CommonFunc.OperationLog(dbHelper, "Red", 125, lVchCode);

                return iResult;
            }
        }

        /// <summary>
        /// Upserts the transfer target for one profit-and-loss account, keyed by SYAtypeID. A new
        /// row is inserted with Selected = 1 and the given PropertyID. An existing row gets only
        /// its NRAtypeID changed, so its Selected flag and PropertyID are kept and propertyId is
        /// unused in that case.
        /// </summary>
        public static void SaveJZAType(string atypeId, string profitATypeId, int propertyId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"IF NOT EXISTS (SELECT 1 FROM dbo.T_CW_JZSYCon WHERE SYAtypeID = @SyAtypeId)
                                 INSERT INTO dbo.T_CW_JZSYCon (Selected, SYAtypeID, NRAtypeID, PropertyID)
                                   VALUES (1, @SyAtypeId, @NRAtypeId, @PropertyId)
                               ELSE 
                                 UPDATE dbo.T_CW_JZSYCon SET NRAtypeID = @NRAtypeId WHERE SYAtypeID = @SyAtypeId";
                dbHelper.AddParameter("@SyAtypeId", atypeId);
                dbHelper.AddParameter("@NRAtypeId", profitATypeId);
                dbHelper.AddParameter("@PropertyId", propertyId);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Stores the flag as 1 or 0 for the row of atypeId. If no row with that SYAtypeID exists,
        /// nothing changes and no error is raised.
        /// </summary>
        public static void UpdateSelected(string atypeId, bool selected)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"UPDATE dbo.T_CW_JZSYCon SET Selected = @Selected WHERE SYAtypeID = @SYAtypeId";
                dbHelper.AddParameter("@Selected", selected ? 1 : 0);
                dbHelper.AddParameter("@SYAtypeId", atypeId);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        public static IHashObject P_CW_GetJZSYList()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject paramsHashObject = new HashObject();
                dbHelper.AddOutputParameter("@prm_AppCode", 0);
                dbHelper.AddOutputParameter("@prm_ErrorMsg", "");

                DataTable dt = dbHelper.ExecuteProcedureAndOutputParameter("P_CW_GetJZSYList", out paramsHashObject);
                paramsHashObject["data"] = dt;
                return paramsHashObject;
            }
        }

        /// <summary>
        /// Rebuilds T_CW_JZSYCon from the P_CW_GetJZSYList rows, all pointing at profitATypeId. The
        /// list is read first, the table is truncated only if the list call succeeded, then each
        /// row is inserted. Example: a list of 3 accounts leaves exactly 3 rows, each with Selected
        /// = -1 and NRAtypeID = profitATypeId. An empty list leaves the table empty.
        /// </summary>
        public static void Init_T_CW_JZSYCon(string profitATypeId)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject paramsHashObject = new HashObject();

                dbHelper.AddOutputParameter("@prm_AppCode", 0);
                dbHelper.AddOutputParameter("@prm_ErrorMsg", "");

                DataTable dt = dbHelper.ExecuteProcedureAndOutputParameter("P_CW_GetJZSYList", out paramsHashObject);

                // The output is read under the key "@prm_AppCode", the name it is registered
                // with. A negative code leaves T_CW_JZSYCon untouched.
                if (paramsHashObject.GetValue<int>("@prm_AppCode") < 0)
                    return;

                string sql = "TRUNCATE TABLE T_CW_JZSYCon ";
                dbHelper.ExecuteNonQuerySQL(sql);

                for (int index = 0; index < dt.Rows.Count; index++)
                {
                    sql = @"INSERT INTO T_CW_JZSYCon (Selected, SYAtypeID, NRAtypeID, PropertyID) VALUES (-1, @SYAtypeID, @NRAtypeID, @PropertyID)";
                    // The same helper is reused for every insert. Clearing drops the output
                    // parameters from the list call and the previous row's inputs, so each INSERT
                    // carries only its own three parameters.
                    dbHelper.Command.Parameters.Clear();

                    dbHelper.AddParameter("@SYAtypeID", dt.Rows[index]["atypeid"].ToString());
                    dbHelper.AddParameter("@NRAtypeID", profitATypeId);
                    // PropertyID is passed as the row value's string form and converted by the
                    // database.
                    dbHelper.AddParameter("@PropertyID", dt.Rows[index]["propertyid"].ToString());

                    dbHelper.ExecuteNonQuerySQL(sql);
                }
            }
        }

        public static IHashObject P_CW_CheckJZSY()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject paramsHashObject = new HashObject();
                dbHelper.AddOutputParameter("@ErrorMsg", "");
                int result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CheckJZSY", out paramsHashObject);
                paramsHashObject["result"] = result;
                return paramsHashObject;
            }
        }

        public static IHashObject P_CW_JZSYAtype01(IHashObject atypeList, int makeVoucher)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject resultParams = new HashObject();
                dbHelper.AddParameter("@ATypeListXML", atypeList.GetValue<string>("DataXml"));
                dbHelper.AddParameter("@lAccount", makeVoucher);
                dbHelper.AddParameter("@OperateID", CurrentUser.GetCurrentUserName());
                // Registered as input-output under this exact mixed-case name. The switch below
                // reads and writes the same "@ErrORMessage" key in the output hash.
                dbHelper.AddInputOutputParameter("@ErrORMessage", "");
                int errorCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_JZSYAtype01", out resultParams);
                resultParams["@ErrorCode"] = errorCode;
                if (errorCode < 0)
                {
                    string title = atypeList.GetValue<string>("Title");
                    switch (errorCode)
                    {
                        case -170:
                            resultParams["@ErrORMessage"] = string.IsNullOrEmpty(title) ? "结转对应科目有些不是末级科目。" : string.Format("{0}：结转对应科目有些不是末级科目。", title);
                            break;
                        case -113:
                            resultParams["@ErrORMessage"] = string.IsNullOrEmpty(title) ? "制单与审核不能是同一人。" : string.Format("{0}：制单与审核不能是同一人。", title);
                            break;
                        case -124:
                            resultParams["@ErrORMessage"] = string.IsNullOrEmpty(title) ? "已经结转损益，不能结转损益。" : string.Format("{0}：已经结转损益，不能结转损益。", title);
                            break;
                        case -171:
                            resultParams["@ErrORMessage"] = string.IsNullOrEmpty(title) ? "结转损益金额过大，无法生成结转损益凭证。" : string.Format("{0}：结转损益金额过大，无法生成结转损益凭证。", title);
                            break;
                        // For -101 the message from the procedure is kept as returned.
                        case -101:
                            break;
                        case -102:
                            resultParams["@ErrORMessage"] = string.IsNullOrEmpty(title) ? "没有数据，不需要结转损益。" : string.Format("{0}：没有数据，不需要结转损益。", title);
                            break;
                        // -100 is reported as success with a follow-up notice: the generated
                        // voucher's accounts need auxiliary data entered by hand before it is
                        // audited and posted.
                        case -100:
                            resultParams["@ErrORMessage"] = string.IsNullOrEmpty(title) ? "结转损益成功。但生成的凭证科目有辅助核算，\r\n请在凭证录入中补充核算信息，再手工进行审核记账。" : string.Format("{0}：结转损益成功。但生成的凭证科目有辅助核算，\r\n请在凭证录入中补充核算信息，再手工进行审核记账。", title);
                            break;
                        default:
                            // Any other negative code splits on whether the procedure sent a
                            // message. With a blank message, @ErrorCode is changed to -100 and a
                            // "no new profit or loss" text is stored. Otherwise the procedure's
                            // text is wrapped in an error sentence. In both paths the text is
                            // stored under the "@ErrorMessage" key, not "@ErrORMessage".
                            if (string.IsNullOrEmpty(resultParams.GetValue("@ErrORMessage", string.Empty).Trim()))
                            {

                                resultParams["@ErrorCode"] = -100;
                                resultParams["@ErrorMessage"] = string.IsNullOrEmpty(title) ? "当前期间已经记账的科目没有新增损益。" : string.Format("{0}：当前期间已经记账的科目没有新增损益。", title);
                            }
                            else
                                resultParams["@ErrorMessage"] = string.IsNullOrEmpty(title) ?
                                     string.Format("结转损益出现以下错误：\r\n {0})",
                                    resultParams.GetValue<string>("@ErrORMessage")) : string.Format("{0}出现以下错误：\r\n {1})", title,
                                    resultParams.GetValue<string>("@ErrORMessage"));
                            break;
                    }
                }
                return resultParams;
            }
        }

        /// <summary>
        /// Returns true without a database call when the month part, Period % 100, is outside 1 to
        /// 12. Example: 202413 gives 13, 202400 gives 0, and a negative period gives a negative
        /// remainder, so all three return true. For a valid month such as 202405, true means the
        /// T_Gbl_MonthProc row for that period has ispmjz equal to 1.
        /// </summary>
        public static bool CheckPeriodIsCheckOut(int Period)
        {
            if (Period % 100 <= 0 || Period % 100 > 12)
                return true;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select ispmjz From T_Gbl_MonthProc Where Period = @Period";
                dbHelper.AddParameter("@Period", Period);

                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// True when the period has at least one T_CW_DlyNdx header whose Accounte is not empty;
        /// the SQL always yields exactly 1 or 0.
        /// </summary>
        public static bool CheckPeriodHasVoucher(int Period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_CW_DlyNdx Where Accounte <> '' and Period = @Period) 
                                    Select 1 
                                Else 
                                    Select 0";
                dbHelper.AddParameter("@Period", Period);

                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Passes the period to P_CW_CleanUpAccount and returns its return value unchanged.
        /// </summary>
        public static int P_CW_CleanUpAccount(int Period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szPeriod", Period);
                return dbHelper.ExecuteReturnValueProcedure("P_CW_CleanUpAccount");
            }
        }
        //生成序时账所有数据源

        public static int P_CW_AccountSerialNumber()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szPeriod", 0);
                return dbHelper.ExecuteReturnValueProcedure("P_CW_AccountSerialNumber");
            }
        }
        //生成序时账序号

        public static DataTable[] P_CW_GetZFDlyNdxList(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szPeriod", hashObject.GetValue<int>("IsAllPeriod"));
            return dbHelper.ExecuteProcedureEx("P_CW_GetZFDlyNdxList");
        }

        // 【引用原有凭证数据】

        public static HashObject P_CW_CreateDlyAgain(int OldVchcode, int NewVchcode, string ErrorMessage)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                HashObject hashObject = new HashObject();
                dbHelper.AddParameter("@nOldVchcode", OldVchcode);
                dbHelper.AddParameter("@nNewVchcode", NewVchcode);
                dbHelper.AddOutputParameter("@ErrorMessage", ErrorMessage);
                IHashObject resultStr;
                dbHelper.BeginTransaction();
                // The ";1" suffix is SQL Server's numbered-procedure form and selects group number
                // 1 of the procedure.
                int returnVal = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CreateDlyAgain;1", out resultStr);
                if (returnVal == 0)
                    CommonFunc.CommitTransaction(dbHelper);
                else
                    CommonFunc.RollbackTransaction(dbHelper);
                hashObject.Add("returnValue", returnVal);
                hashObject.Add("ErrorMessage", resultStr.GetValue<string>("@ErrorMessage", ""));
                return hashObject;
            }
        }

        /// <summary>
        /// Runs P_CW_CleanUpVoucher for one voucher without an explicit transaction. It returns the
        /// same "returnValue" and "ErrorMessage" pair as the voucher-copy methods.
        /// </summary>
        public static HashObject P_CW_CleanUpVoucher(int vchcode, string errorMessage)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                HashObject hashObject = new HashObject();
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddOutputParameter("@ErrorMessage", errorMessage);
                IHashObject resultStr;
                int returnVal = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_CleanUpVoucher;1", out resultStr);

                hashObject.Add("returnValue", returnVal);
                hashObject.Add("ErrorMessage", resultStr.GetValue<string>("@ErrorMessage", ""));
                return hashObject;
            }
        }

        /// <summary>
        /// Lists the voucher types of the group stored in the system setting "vtGroupNo".
        /// </summary>
        public static DataTable GetVoucherType()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var sql = "SELECT * FROM T_GBL_VoucherType WHERE GroupNo = @GroupNo";
                dbHelper.AddParameter("@GroupNo", CommonFunc.GetSysValue("vtGroupNo"));
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Runs P_CW_Recordation in mode "R" for one operator, with an empty date range, voucher
        /// numbers 0 and count type 0. Only the returned table is kept; the counters and the error
        /// output are discarded.
        /// </summary>
        public static DataTable GetVoucherData(string operatorId)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Prm_Mode", "R");
                dbHelper.AddParameter("@Prm_OperateID", operatorId);
                dbHelper.AddParameter("@Prm_StartDate", "");
                dbHelper.AddParameter("@Prm_EndDate", "");
                dbHelper.AddParameter("@Prm_SNumber", 0);
                dbHelper.AddParameter("@Prm_ENumber", 0);
                dbHelper.AddParameter("@Prm_CountType", 0);
                dbHelper.AddInputOutputParameter("@Prm_VchCount", 0);
                dbHelper.AddInputOutputParameter("@Prm_VchRow", 0);
                dbHelper.AddInputOutputParameter("@Prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                return dbHelper.ExecuteProcedure("P_CW_Recordation;1");
            }
        }

        public static IHashObject SaveRecordationAudit(IHashObject saveParams)
        {
            IHashObject hashObject = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Prm_Mode", "C");
                dbHelper.AddParameter("@Prm_OperateID", saveParams.GetValue<string>("OperateID"));
                dbHelper.AddParameter("@Prm_StartDate", saveParams.GetValue<string>("StartDate"));
                dbHelper.AddParameter("@Prm_EndDate", saveParams.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@Prm_SNumber", saveParams.GetValue<string>("SNumber"));
                dbHelper.AddParameter("@Prm_ENumber", saveParams.GetValue<string>("ENumber"));
                dbHelper.AddParameter("@Prm_CountType", saveParams.GetValue<int>("CountType"));
                dbHelper.AddInputOutputParameter("@Prm_VchCount", 0);
                dbHelper.AddInputOutputParameter("@Prm_VchRow", 0);
                dbHelper.AddInputOutputParameter("@Prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");
                IHashObject result = dbHelper.ExecuteOutputParameterProcedure("P_CW_Recordation");
                hashObject["TotalCount"] = GetRecordationVoucherCount(saveParams);
                hashObject["SuccessCount"] = result.GetValue<int>("@Prm_VchRow");
            }
            return hashObject;
        }

        public static IHashObject SaveRecordationAccount(IHashObject saveParams)
        {
            IHashObject hashObject = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Prm_Mode", 0);
                dbHelper.AddParameter("@Prm_OperateID", saveParams.GetValue<string>("OperateID"));
                dbHelper.AddParameter("@Prm_StartDate", saveParams.GetValue<string>("StartDate"));
                dbHelper.AddParameter("@Prm_EndDate", saveParams.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@Prm_SNumber", saveParams.GetValue<int>("SNumber"));
                dbHelper.AddParameter("@Prm_ENumber", saveParams.GetValue<int>("ENumber"));
                dbHelper.AddParameter("@Prm_CountType", saveParams.GetValue<int>("CountType"));
                dbHelper.AddInputOutputParameter("@Prm_AllVchRow", 0);
                dbHelper.AddInputOutputParameter("@Prm_VchRow", 0);
                dbHelper.AddInputOutputParameter("@Prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");
                IHashObject result = dbHelper.ExecuteOutputParameterProcedure("P_CW_KeepAllAccounts");
                hashObject["TotalCount"] = GetRecordationVoucherCount(saveParams);
                hashObject["SuccessCount"] = result.GetValue<int>("@Prm_VchRow");
            }
            return hashObject;
        }

        /// <summary>
        /// Counts T_Cw_DlyNdx headers with Draft = 2 whose date and voucher number fall within the
        /// inclusive ranges. A CountType of 0 matches every count type.
        /// </summary>
        public static int GetRecordationVoucherCount(IHashObject saveParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Prm_StartDate", saveParams.GetValue<string>("StartDate"));
                dbHelper.AddParameter("@Prm_EndDate", saveParams.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@Prm_SNumber", saveParams.GetValue<int>("SNumber"));
                // An ENumber of 0 means no upper bound and is replaced by 1000000000. Example:
                // SNumber 5 and ENumber 0 count vouchers numbered 5 through 1000000000.
                dbHelper.AddParameter("@Prm_ENumber", saveParams.GetValue<int>("ENumber") == 0 ? 1000000000 : saveParams.GetValue<int>("ENumber"));
                dbHelper.AddParameter("@Prm_CountType", saveParams.GetValue<int>("CountType"));
                return dbHelper.ExecuteIntSQL(@"SELECT  COUNT(1) FROM dbo.T_Cw_DlyNdx
                                                WHERE   [Date] BETWEEN @Prm_StartDate AND @Prm_EndDate
                                                        AND (@Prm_CountType = 0 OR CountType = @Prm_CountType)
                                                        AND Draft = 2
                                                        AND VoucherNo BETWEEN @Prm_SNumber AND @Prm_ENumber");
            }
        }

        public static DataTable P_XIWA_GetDrawBar(string AtypeIdBak, int ai_Account, int AStartPeriod, int AEndPeriod, int AForeignId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@atypeid", AtypeIdBak);
                dbHelper.AddParameter("@Accounte", ai_Account);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@StartPeriod", AStartPeriod);
                dbHelper.AddParameter("@EndPeriod", AEndPeriod);
                dbHelper.AddParameter("@ForeignId", AForeignId);
                return dbHelper.ExecuteProcedure("P_XIWA_GetDrawBar");
            }
        }

        public static DataTable P_CW_GetAtypeCurBalance(string atypeid, int curPeroid, IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szOperateID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@szAtypeId", atypeid);
                dbHelper.AddParameter("@nPeriod", curPeroid);
                dbHelper.AddParameter("@nAccount", 1);
                dbHelper.AddParameter("@DtypeId", param.GetValue<string>("DtypeId", ""));
                dbHelper.AddParameter("@EtypeId", param.GetValue<string>("EtypeId", ""));
                dbHelper.AddParameter("@BtypeId", param.GetValue<string>("BtypeId", ""));
                dbHelper.AddParameter("@MtypeId", param.GetValue<string>("MtypeId", ""));
                return dbHelper.ExecuteProcedure("P_CW_GetAtypeCurBalance");
            }
        }

        /// <summary>
        /// Passes one cash-flow line to P_CW_AddMoneyStreamDly and returns the procedure's return
        /// value as is.
        /// </summary>
        public static int P_CW_AddMoneyStreamDly(int id, string date, int voucherId, int typeid, double dTotal,
            int finish)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@lId", id);
                dbHelper.AddParameter("@szDate", date);
                dbHelper.AddParameter("@lVoucherId", voucherId);
                dbHelper.AddParameter("@lTypeId", typeid);
                dbHelper.AddParameter("@dTotal", dTotal);
                dbHelper.AddParameter("@lFinish", finish);
                return dbHelper.ExecuteReturnValueProcedure("P_CW_AddMoneyStreamDly");
            }
        }

        /// <summary>
        /// Returns the voucher list for a mode and date range, run as the current user.
        /// haveSelected and vchcode are forwarded unchanged.
        /// </summary>
        public static DataTable P_CW_GetVoucherList(int modeNo, string beginDate, string endDate, int haveSelected, int vchcode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ModeNo", modeNo);
                dbHelper.AddParameter("@szBeginDate", beginDate);
                dbHelper.AddParameter("@szEndDate", endDate);
                dbHelper.AddParameter("@bHaveSelected", haveSelected);
                dbHelper.AddParameter("@vchcode", vchcode);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                return dbHelper.ExecuteProcedure("P_CW_GetVoucherList");
            }
        }

        /// <summary>
        /// Loads the header rows of voucher lVouCode.
        /// </summary>
        public static DataTable P_CW_LoadDlyndx(int lVouCode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", lVouCode);
                return dbHelper.ExecuteProcedure("P_CW_LoadDlyndx");
            }
        }

        /// <summary>
        /// Loads the line rows of voucher lVouCode.
        /// </summary>
        public static DataTable P_CW_LoadDly(int lVouCode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", lVouCode);
                return dbHelper.ExecuteProcedure("P_CW_LoadDly");
            }
        }

        /// <summary>
        /// Looks up the source bill of voucher AVchCode. The two output parameters are seeded with
        /// the caller's OriginVchCode and OriginVchType and read back after the call. The result
        /// has "returnValue", "OriginVchCode" and "OriginVchType".
        /// </summary>
        public static HashObject P_CW_VoucherGetBill(IHashObject obj)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                HashObject hashObject = new HashObject();
                int OriginVchCode = obj.GetValue<int>("OriginVchCode");
                int OriginVchType = obj.GetValue<int>("OriginVchType");
                dbHelper.AddParameter("@nModeNo", obj.GetValue<int>("ModeNo"));
                dbHelper.AddParameter("@nVchCode", obj.GetValue<int>("AVchCode"));
                dbHelper.AddOutputParameter("@nOriginVchCode", OriginVchCode);
                dbHelper.AddOutputParameter("@nOriginVchType", OriginVchType);
                IHashObject resultStr;
                int returnVal = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_VoucherGetBill", out resultStr);
                hashObject.Add("returnValue", returnVal);
                hashObject.Add("OriginVchCode", resultStr.GetValue<int>("@nOriginVchCode"));
                hashObject.Add("OriginVchType", resultStr.GetValue<int>("@nOriginVchType"));
                return hashObject;
            }
        }

        /// <summary>
        /// Runs the same P_CW_VoucherGetBill as P_CW_VoucherGetBill but keeps the procedure's
        /// result table instead of the output parameters. The return value is stored under
        /// "ReutrnValue", which differs from the "returnValue" key the other methods use, and the
        /// table is stored under "DataTable".
        /// </summary>
        public static HashObject P_CW_VoucherGetBillForData(IHashObject obj)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                HashObject hashObject = new HashObject();
                int OriginVchCode = obj.GetValue<int>("OriginVchCode");
                int OriginVchType = obj.GetValue<int>("OriginVchType");
                dbHelper.AddParameter("@nModeNo", obj.GetValue<int>("ModeNo"));
                dbHelper.AddParameter("@nVchCode", obj.GetValue<int>("AVchCode"));
                dbHelper.AddOutputParameter("@nOriginVchCode", OriginVchCode);
                dbHelper.AddOutputParameter("@nOriginVchType", OriginVchType);
                int returnVal;
                DataTable dt = dbHelper.ExecuteProcedureAndReturnValue("P_CW_VoucherGetBill", out returnVal);
                hashObject["ReutrnValue"] = returnVal;
                hashObject["DataTable"] = dt;
                return hashObject;
            }
        }

    }
}
