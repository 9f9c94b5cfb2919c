/*
 * Wraps the stored procedures and ad-hoc SQL that system settings use: passwords, login users,
 * rights, event logs, start-of-period checks, year close, backup tasks, multi-level bill audit and
 * custom-field setup. Most methods create a DbHelper through AppUtils.CreateDBHelper inside a
 * using block, add named or positional parameters, run one procedure or query and return a
 * DataTable, DataRow, int or output-parameter hash. Methods that take a DbHelper argument run on
 * the caller's connection and leave disposal to the caller, along with any open transaction. Audit
 * setup runs OperationVchtypeAuditNdx, then SaveAuditor, then the Del/Insert helpers, all on one
 * transaction. Failures are mostly mapped from return codes to messages through
 * CommonFunc.CheckError.
 */
using System;
using System.Data;
using System.Web;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// Only static methods and no fields, so calls share no in-memory state; anything shared
    /// between calls lives in the database.
    /// </summary>
    public class SystemInfoProc
    {
        /// <summary>
        /// Runs the password check on the default connection from AppUtils and returns the
        /// procedure's return value unchanged. The caller reads that value as the result; the
        /// parameters are passed positionally in the order the procedure declares them.
        /// </summary>
        public static int P_Gbl_CheckPassword(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_GBL_CheckPassword", param);
            }
        }

        /// <summary>
        /// Same check as the params overload, but it connects with the given connection string
        /// instead of the default one, so it can check a login against a database other than the
        /// current one.
        /// </summary>
        public static int P_Gbl_CheckPassword(object[] param, string connectStr)
        {
            using (DbHelper dbHelper = new DbHelper(connectStr, true))
            {
                return dbHelper.ExecuteReturnValueProcedure("P_GBL_CheckPassword", param);
            }
        }

        /// <summary>
        /// Loads the login-user list on the default connection; the result table is returned after
        /// the helper is disposed, so it must not rely on an open connection.
        /// </summary>
        public static DataTable P_Gbl_GetLogOnUser()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_GBL_LoadLoginUser");
            }
        }

        /// <summary>
        /// Same load as the parameterless overload, against the database named by the connection
        /// string.
        /// </summary>
        public static DataTable P_Gbl_GetLogOnUser(string connectStr)
        {
            using (DbHelper dbHelper = new DbHelper(connectStr, true))
            {
                return dbHelper.ExecuteProcedure("P_GBL_LoadLoginUser");
            }
        }

        public static DataTable P_Gbl_GetSysMenu()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Version5", "CMNET");
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Gbl_GetSysMenu");
            }
        }

        public static DataTable P_Jxc_RTLoadLimit(string functionno)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Version", "CMNET");
                dbHelper.AddParameter("@szLimitClass", functionno);
                return dbHelper.ExecuteProcedure("P_jxc_RtLoadLimit");
            }
        }

        public static int P_Gbl_ChangePassword(object[] param,string defaultMsg, int AMode)
        {
            int iReturn = 0;
            string szMsg = "";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outParams;
                dbHelper.AddParameter("@nMode", AMode);
                dbHelper.AddParameter("@szOperatorID", param[0]);
                dbHelper.AddParameter("@szOldPassword", param[1]);
                dbHelper.AddParameter("@szNewPassword", param[2]);
                dbHelper.AddParameter("@AppName", CommonFunc.URL);
                // @ErrMsg starts as an empty string and is read back through outParams once the
                // procedure returns.
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                iReturn = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_ChangePassword", out outParams);

                // Non-negative return values leave szMsg empty, so the CheckError call below has
                // nothing to report; for example, a return of 0 is returned as 0.
                if (iReturn < 0)
                {
                    szMsg = outParams.GetValue<string>("@ErrMsg", "");
                    if (string.IsNullOrEmpty(szMsg))
                    {
                        szMsg = defaultMsg;
                    }
                }
            }
            // Condition and message are checked after disposal; iReturn is returned to the caller
            // whatever its sign.
            CommonFunc.CheckError(iReturn < 0, szMsg);
            return iReturn;
        }

        /// <summary>
        /// Runs the screen-lock password procedure with positional parameters and passes its return
        /// value back untouched; this method reports no error of its own.
        /// </summary>
        public static int P_Gbl_ScreenLockPassWord(object[] param)
        {
            int iReturn = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                iReturn = dbHelper.ExecuteReturnValueProcedure("P_Gbl_ScreenLockPassWord", param);
            }
            return iReturn;
        }

        /// <summary>
        /// Checks the print password the same way, returning the procedure's return value for the
        /// caller to interpret.
        /// </summary>
        public static int P_GBL_PrintPassword(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_GBL_PrintPassword", param);
            }
        }

        /// <summary>
        /// Runs on the caller's DbHelper and does not dispose it. BeginDate and EndDate are read as
        /// strings with no default and are handed to the procedure as given. The result is every
        /// table the paging procedure returns, through ExecuteProcedureEx.
        /// </summary>
        public static DataTable[] P_Jxc_GetEventLog(DbHelper dbhelper, IHashObject queryParams)
        {
            dbhelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
            dbhelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));
            return dbhelper.ExecuteProcedureEx("P_Jxc_GetEventLogPage");
        }

        /// <summary>
        /// Deletes every row of the event log table with no filter and returns the affected-row
        /// count; an empty table gives 0.
        /// </summary>
        public static int DeleteEventLog()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteNonQuerySQL("DELETE FROM t_gbl_EventLog");
            }
        }

        /// <summary>
        /// Writes one event-log row through the log procedure in insert mode "I". The host name,
        /// employee id, employee name and model text are mapped to the generic Custom1–Custom3 and
        /// szStrings parameters. A negative return value is reported with the fixed write-failure
        /// message.
        /// </summary>
        public static void InsertEventLog(string date, string hostname, string etypeid, string ename, string model)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", "I");
                dbHelper.AddParameter("@DATE", date);
                dbHelper.AddParameter("@Custom1", hostname);
                dbHelper.AddParameter("@Custom2", etypeid);
                dbHelper.AddParameter("@Custom3", ename);
                dbHelper.AddParameter("@szStrings", model);
                int iReturn = dbHelper.ExecuteReturnValueProcedure("p_Jxc_GetEventLog");
                CommonFunc.CheckError(iReturn < 0, "日志写入失败。");
            }
        }

        /// <summary>
        /// Uses the caller's helper. Only the date range comes from param; the partner, employee,
        /// warehouse and bill-type filters are sent empty and the draft filter is fixed at 3, so
        /// the range is the only filter the caller controls.
        /// </summary>
        public static DataTable[] P_Jxc_QueryDlyndx(DbHelper dbHelper, HashObject param)
        {
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szBTypeID", "");
            dbHelper.AddParameter("@szETypeID", "");
            dbHelper.AddParameter("@szKTypeID", "");
            dbHelper.AddParameter("@Vchtype", "");
            dbHelper.AddParameter("@Draft", 3);
            return dbHelper.ExecuteProcedureEx("P_Jxc_QueryDlyndx");
        }

        /// <summary>
        /// Passes the caller's arguments positionally and returns the first result table.
        /// </summary>
        public static DataTable P_Jxc_LoadDlyForJS(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("p_jxc_LoadDlyForJS", param);
            }
        }

        /// <summary>
        /// Selects full rows of the bill index for one vchcode and returns them as a table; with no
        /// match the table is empty rather than null.
        /// </summary>
        public static DataTable GetBillExist(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "select * from dlyndx where vchcode = @Vchcode";
                dbHelper.AddParameter("@Vchcode", vchcode);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Same query as GetBillExist, but only the first row is returned, through
        /// CommonFunc.ExecuteFirstRowSQL.
        /// </summary>
        public static DataRow GetBillNdx(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "select * from dlyndx where vchcode = @Vchcode";
                dbHelper.AddParameter("@Vchcode", vchcode);
                return CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            }
        }

        /// <summary>
        /// Returns the first btype row whose typeid equals the argument; the value is bound as a
        /// parameter, not formatted into the SQL.
        /// </summary>
        public static DataRow GetBtype(string btyieid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "select * from btype where typeid = @TypeId";
                dbHelper.AddParameter("@TypeId", btyieid);
                return CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            }
        }

        /// <summary>
        /// Lists each sale detail line's product id with the product's full name. The LEFT JOIN
        /// keeps lines whose product row is missing, with PNAME null.
        /// </summary>
        public static DataTable GetSaleDly(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "SELECT PTYPEID, P.FULLNAME AS PNAME FROM DLYSALE S LEFT JOIN PTYPE P ON S.PTYPEID = P.TYPEID WHERE VCHCODE = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Reads SUBVALUE for one fixed SUBNO of the settings table and returns every matching row
        /// as a table.
        /// </summary>
        public static DataTable GetBanhaCount()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "SELECT SUBVALUE FROM T_GBL_SYSDATACW WHERE SUBNO = 16";
                return dbHelper.ExecuteSQL(sql);
            }
        }


        /// <summary>
        /// Returns the first row whose subname is 'address', so the caller gets a single SUBVALUE
        /// cell.
        /// </summary>
        public static DataRow GetAddress()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
             
                string sql = "SELECT SUBVALUE FROM T_GBL_SYSDATACW WHERE subname = 'address'";
                return CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            }
        }

        /// <summary>
        /// Despite the method name, this reads the 'tel' entry of the same settings table, not the
        /// address; callers get that value's first row.
        /// </summary>
        public static DataRow GetAllAddress()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                
                string sql = "SELECT SUBVALUE FROM T_GBL_SYSDATACW WHERE subname = 'tel'";
                return CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            }
        }

        /// <summary>
        /// The INNER JOIN keeps only employees who are also login users; typeid '00000' and rows
        /// with deleted = 1 are left out. ISMANAGER comes from the login-user table.
        /// </summary>
        public static DataTable GetLoginUser()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("Select E.Typeid,E.Parid,E.Sonnum,E.UserCode,E.FullName,L.ISMANAGER From Employee E INNER JOIN T_GBL_LoginUser L ON E.TYPEID=L.ETYPEID  AND E.TYPEID<>'00000' Where E.deleted<>1");
            }
        }

        public static DataTable GetTreeRight(string mode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", mode);
                return dbHelper.ExecuteProcedure("P_JXC_RtLoadBase");
            }
        }

        /// <summary>
        /// Caller-owned helper; returns every result table of the rights procedure for one parent
        /// node and one operator.
        /// </summary>
        public static DataTable[] GetBaseRights(DbHelper dbHelper, string cmode, string parid, string operatorid)
        {
            dbHelper.AddParameter("@cMode", cmode);
            dbHelper.AddParameter("@ParID", parid);
            dbHelper.AddParameter("@OperatorID", operatorid);
            return dbHelper.ExecuteProcedureEx("P_JXC_RtLoadBaseRights");
        }

        public static DataTable[] GetBaseRightsByEmployee(DbHelper dbHelper, string cmode, string parid, string etypeid)
        {
            dbHelper.AddParameter("@cMode", cmode);
            dbHelper.AddParameter("@ParID", parid);
            dbHelper.AddParameter("@OperatorID", etypeid);
            return dbHelper.ExecuteProcedureEx("P_LoadBaseRights");
        }

        public static DataTable[] GetBaseRightsByGroup(DbHelper dbHelper, string cmode,string parid, string groupid)
        {
            dbHelper.AddParameter("@cMode", cmode);
            dbHelper.AddParameter("@ParID", parid);
            dbHelper.AddParameter("@GroupId", groupid);
            return dbHelper.ExecuteProcedureEx("P_LoadBaseRightsByGroup");
        }

        /// <summary>
        /// Returns the procedure's return value as is; any meaning beyond the raw integer is
        /// decided by the procedure.
        /// </summary>
        public static int RtBaseIsExists()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_JXC_RtBaseIsExists");
            }
        }

        public static void P_JXC_RtCopyBaseRights(string cmode, string setypeid, string tetypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", cmode);
                dbHelper.AddParameter("@SourceETypeID", setypeid);
                dbHelper.AddParameter("@TargetETypeID", tetypeid);
                // This is declared as output-only, unlike @ErrMsg in the password change, which is
                // input/output.
                dbHelper.AddOutputParameter("@prm_ErrorMsg", "");

                IHashObject outParams;
                int returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_JXC_RtCopyBaseRights", out outParams);
                CommonFunc.CheckError(returnValue < 0, outParams["@prm_ErrorMsg"].ToString());
            }
        }

        /// <summary>
        /// Changes one base record's right for one employee. baseIsLeaf is sent as an int flag. A
        /// negative return value reports the procedure's own message; any other value is returned
        /// to the caller.
        /// </summary>
        public static int P_JXC_RtModifyBaseRights(string cmode, string baseType, string etypeid, string baseTypeID, int baseIsLeaf)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", cmode);
                dbHelper.AddParameter("@cBaseType", baseType);
                dbHelper.AddParameter("@ETypeID", etypeid);
                dbHelper.AddParameter("@BaseTypeID", baseTypeID);
                dbHelper.AddParameter("@BaseIsLeaf", baseIsLeaf);
                dbHelper.AddOutputParameter("@prm_ErrorMsg", "");

                IHashObject outParams;
                int returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_JXC_RtModifyBaseRights", out outParams);
                CommonFunc.CheckError(returnValue < 0, outParams["@prm_ErrorMsg"].ToString());
                return returnValue;
            }
        }

        public static DataTable SL_GetPowerRelation(int nLimitNo)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nLimitNo", nLimitNo);
                if (CommonFunc.IsCMSQ())
                    return dbHelper.ExecuteProcedure("SL_GetPowerRelation");
                else
                    return dbHelper.ExecuteProcedure("SL_GM_GetPowerRelation");
            }
        }

        public static string GetSysValue(string versionno)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outParams;
                dbHelper.AddParameter("@szName", versionno);
                dbHelper.AddOutputParameter("@szReturn", "");
                int iRes = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("GetSysValue", out outParams);
                // The output hash is keyed with the "@" prefix here, while P_Gbl_GetSysValueCW
                // reads a key without it, so keep each key as written.
                return outParams["@szReturn"].ToString();
            }
        }

        /// <summary>
        /// Runs the right-modification procedure with positional parameters and discards its return
        /// value, so failures surface only if the helper throws.
        /// </summary>
        public static void P_Jxc_RTModifyRight(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.ExecuteReturnValueProcedure("p_jxc_RtModifyRight", param);
            }
        }

        /// <summary>
        /// Each of the nine names is sent as an input/output parameter, so the procedure can write
        /// back into any of them. The written-back values reach the caller through hs, and the
        /// return value is the check result. Missing keys in param are read by GetValue with no
        /// default.
        /// </summary>
        public static int P_CW_ImportCheck(IHashObject param, out IHashObject hs)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                dbHelper.AddInputOutputParameter("@InputOperName", param.GetValue<string>("zd_efullname"));
                dbHelper.AddInputOutputParameter("@Etype", param.GetValue<string>("efullname"));
                dbHelper.AddInputOutputParameter("@Btype", param.GetValue<string>("bvbfullname"));
                dbHelper.AddInputOutputParameter("@Dtype", param.GetValue<string>("dfullname"));
                dbHelper.AddInputOutputParameter("@Kmcode", param.GetValue<string>("ausercode"));
                dbHelper.AddInputOutputParameter("@Ctype", param.GetValue<string>("bcbfullname"));
                dbHelper.AddInputOutputParameter("@Mtype", param.GetValue<string>("mfullname"));
                dbHelper.AddInputOutputParameter("@Jtype", param.GetValue<string>("jfullname"));
                dbHelper.AddInputOutputParameter("@Foreign", param.GetValue<string>("foreignname"));
                int result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_ImportCheck", out hs);
                return result;
            }
        }

        public static DataTable P_BS_CW_GetDlyExport(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", -1);
                dbHelper.AddParameter("@AtypeID1", param.GetValue<string>("AtypeID1"));
                dbHelper.AddParameter("@AtypeID2", param.GetValue<string>("AtypeID2"));
                dbHelper.AddParameter("@Mode", param.GetValue<string>("Mode"));
                dbHelper.AddParameter("@Type", param.GetValue<string>("Type"));
                dbHelper.AddParameter("@StartDate", param.GetValue<string>("StartDate"));
                dbHelper.AddParameter("@ENDDate", param.GetValue<string>("ENDDate"));
                if (param.GetValue<string>("Mode") == "S")
                {
                    return dbHelper.ExecuteProcedure("P_CW_GetDlyExport");
                }
                else
                {
                    dbHelper.ExecuteNonQueryProcedure("P_CW_GetDlyExport");
                    return null;
                }
            }
        }

        public static DataTable P_JXC_CheckiniCustomQty(IHashObject baseParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nCheckCustom", baseParams.GetValue<int>("nOk"));
                return dbHelper.ExecuteProcedure("P_JXC_CheckiniCustomQty");
            }
        }

        /// <summary>
        /// Runs the general system rebuild with positional parameters and ignores its return value.
        /// </summary>
        public static void P_GBL_SystemReBuild(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.ExecuteReturnValueProcedure("P_GBL_SystemReBuild", param);
            }
        }

        /// <summary>
        /// Runs the OA rebuild the same way and ignores its return value.
        /// </summary>
        public static void P_OA_SystemReBuild(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.ExecuteReturnValueProcedure("P_OA_SystemReBuild", param);
            }
        }

        /// <summary>
        /// Returns only the output-parameter hash; the procedure's return value is dropped, so
        /// callers judge success from the output values.
        /// </summary>
        public static IHashObject p_jxc_IniCompare(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outParam;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_IniCompare", out outParam, param);
                return outParam;
            }
        }

        /// <summary>
        /// Runs the comparison procedure with no parameters and returns its first table.
        /// </summary>
        public static DataTable p_IniCompare()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("p_IniCompare");
            }
        }

        /// <summary>
        /// Returns the init-over check result exactly as the procedure gives it.
        /// </summary>
        public static int p_gbl_CheckInitOver()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_GBL_CheckInitOver");
            }
        }

        /// <summary>
        /// Returns the non-query count rather than the procedure's return value, unlike
        /// P_Gbl_SetInitOver below, which checks return codes.
        /// </summary>
        public static int p_gbl_SetInitOver(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteNonQueryProcedure("p_gbl_SetInitOver", param);
            }
        }

        /// <summary>
        /// Only the return value -109 is reported, with the rebuild-failed message; every other
        /// value, negative ones included, is returned without a message.
        /// </summary>
        public static int P_Jxc_System_Rebuild(object[] param)
        {
            int iReturn = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                iReturn = dbHelper.ExecuteReturnValueProcedure("p_jxc_System_rebuild", param);
            }
            CommonFunc.CheckError(iReturn == -109, "系统重建失败");
            return iReturn;
        }

        /// <summary>
        /// Inserts a group through positional parameters and passes the return value back for the
        /// caller to judge.
        /// </summary>
        public static int P_Jxc_InsertGroup(params object[] param)
        {
            int iReturn = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                iReturn = dbHelper.ExecuteReturnValueProcedure("P_jxc_InsertGroup", param);
            }
            return iReturn;
        }

        /// <summary>
        /// Only param reaches the procedure; fullName is not used in the call.
        /// </summary>
        public static int P_Gbl_DealLogOnUser(object[] param, string fullName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_GBL_DealLoginUser", param);
            }
        }

        /// <summary>
        /// Reads the custom-month rows with the caller's positional parameters; which action the
        /// procedure performs depends on those parameters.
        /// </summary>
        public static DataTable P_Gbl_GetCustomMonth(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_GBL_CustomMonth", param);
            }
        }

        /// <summary>
        /// Runs inside its own transaction. A positive return commits; zero or negative rolls back
        /// and throws the fixed message that the save may have failed under concurrent use, so
        /// callers should expect an exception rather than a status code.
        /// </summary>
        public static void P_Gbl_SaveCustomMonth(params object[] param)
        {
            int iReturn = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.BeginTransaction();
                iReturn = dbHelper.ExecuteReturnValueProcedure("P_GBL_CustomMonth", param);
                if (iReturn > 0)
                {
                    dbHelper.CommitTransaction();
                }
                else
                {
                    dbHelper.RollbackTransaction();
                    throw new Exception("可能是并发操作引起数据库保存时发生错误，请稍后再试。");
                }
            }
        }
        /// <summary>
        /// Same procedure and the same commit-on-positive, rollback-and-throw flow as the save; the
        /// positional parameters sent to the procedure decide that it deletes.
        /// </summary>
        public static void P_Gbl_DeleteCustomMonth(params object[] param)
        {
            int iReturn = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.BeginTransaction();
                iReturn = dbHelper.ExecuteReturnValueProcedure("P_GBL_CustomMonth", param);
                if (iReturn > 0)
                {
                    dbHelper.CommitTransaction();
                }
                else
                {
                    dbHelper.RollbackTransaction();
                    throw new Exception("可能是并发操作引起数据库保存时发生错误，请稍后再试。");
                }
            }
        }

        /// <summary>
        /// Passes one empty string as the positional output slot and returns the value stored under
        /// "Custom1" in the output hash.
        /// </summary>
        public static string P_Jxc_IniCompare()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                object[] _params = new object[] { "" };
                IHashObject outParam = dbHelper.ExecuteOutputParameterProcedure("P_Jxc_IniCompare", _params);
                return outParam["Custom1"].ToString();
            }
        }

        /// <summary>
        /// prmName and an empty output slot are passed positionally; the result is read from the
        /// output key "prm_Return", which has no "@" prefix.
        /// </summary>
        public static string P_Gbl_GetSysValueCW(string prmName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outParams;
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Gbl_GetSysValueCW", out outParams, prmName, "");
                return outParams["prm_Return"].ToString();
            }
        }

        /// <summary>
        /// Opens the books. Return 4 reports that debits and credits do not balance, and 5 that
        /// opening income or expense balances remain; any other return value passes silently.
        /// </summary>
        public static void P_Gbl_SetInitOver()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int iReturn = dbHelper.ExecuteReturnValueProcedure("P_GBL_SetInitOver");
                CommonFunc.CheckError(iReturn == 4, "账务数据借贷不平，不能开账。");
                CommonFunc.CheckError(iReturn == 5, "期初有收入支出类余额，不能开账。");
            }
        }

        /// <summary>
        /// 是否有未转后台的凭证
        /// </summary>
        public static bool CheckHasCwVoucher()
        {
            // The IF EXISTS form always yields a single 0 or 1, so ExecuteIntSQL gets one scalar
            // whether or not rows match; true when any voucher has draft 2.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "IF EXISTS(SELECT 1 FROM dbo.T_CW_DlyNdx where draft = 2) SELECT 1 ELSE SELECT 0";
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 是否有录入现金流量信息
        /// </summary>
        public static bool CheckHasMoneyStream()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Adds the twelve D_ and twelve L_ columns over all rows and returns 1 only when
                // that total is not zero. On an empty table SUM gives NULL, the <> 0 test is not
                // true, and the CASE falls to 0.
                string sql = @"select case when (sum(D_Ttl01)+sum(D_Ttl02)+sum(D_Ttl03)+sum(D_Ttl04)+sum(D_Ttl05)+sum(D_Ttl06)
                            +sum(D_Ttl07)+sum(D_Ttl08)+sum(D_Ttl09)+sum(D_Ttl10)+sum(D_Ttl11)+sum(D_Ttl12) 
                            +sum(L_Ttl01)+sum(L_Ttl02)+sum(L_Ttl03)+sum(L_Ttl04)+sum(L_Ttl05)+sum(L_Ttl06)
                            +sum(L_Ttl07)+sum(L_Ttl08)+sum(L_Ttl09)+sum(L_Ttl10)+sum(L_Ttl11)+sum(L_Ttl12))<>0 
                            then 1 else 0 end as alltotal from T_CW_MoneyStreamType";
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 检查财务结帐期间是否小于进销存结账期间
        /// </summary>
        public static bool CheckJxcSettleAccount(int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // True when any month-process row flagged isjxc = 1 or ispmjz = 1 has a period at
                // or after the argument; for example period 5 with a flagged row at period 6
                // returns true.
                string s = "IF EXISTS(SELECT 1 FROM dbo.T_GBL_MonthProc WHERE (isjxc=1 or ispmjz=1) and period >= @Period) \r\n                                    SELECT 1 \r\n                                ELSE \r\n                                    SELECT 0";
                dbHelper.AddParameter("@Period", period);
                return dbHelper.ExecuteIntSQL(s) == 1;
            }
        }

        /// <summary>
        /// 检查是否有期初单据
        /// </summary>
        /// <param name="startdate"></param>
        /// <returns></returns>
        public static bool CheckHasIniDlyByPeriod(string startdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Adds the row counts of eight queries, all dated on or after @Date. Two of them
                // also require period = 0 and draft 2 or 4 for their listed vchtypes. Any non-zero
                // sum returns true; the date string is compared after SQL Server converts it.
                string s = @"SELECT (SELECT COUNT(1) FROM dlyndxini WHERE DATE >= @Date) + 
                                      (SELECT COUNT(1) FROM dlyndxinicom WHERE DATE >= @Date) +
                                      (SELECT COUNT(1) FROM dlyndxinifact WHERE DATE >= @Date) +  
                                        (SELECT COUNT(1) FROM dlyndxiniproduce WHERE DATE >= @Date) + 
                                        (SELECT COUNT(1) FROM dlyndxiniconsign WHERE DATE >= @Date) + 
                                        (SELECT COUNT(1) FROM dlyndx WHERE vchtype =185 and period=0 and DATE >= @Date and draft in(2, 4)) + 
                                    (SELECT COUNT(1) FROM dlyndxsc WHERE vchtype in (181,171,211) and period=0 and DATE >= @Date and draft in(2, 4))+
                                      (SELECT COUNT(1) FROM DlyNdxARAPIni WHERE DATE >= @Date)";
                dbHelper.AddParameter("@Date", startdate);
                return dbHelper.ExecuteIntSQL(s) != 0;
            }
        }

        /// <summary>
        /// 检查是否有已完成初始化但没有开账的单据
        /// </summary>
        /// <returns></returns>
        public static bool CheckHasDlyByPeriod(string startdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Mirrors the check above with Date < @Date across six bill tables; every table
                // except BatchRole skips draft 1. For example, a single saved order dated before
                // the start date is enough to return true.
                string s = @"SELECT (SELECT COUNT(1) FROM dlyndx WHERE draft <> 1 AND Date < @Date) +
                                      (SELECT COUNT(1) FROM BatchRole Where Date < @Date) +
                                      (SELECT COUNT(1) FROM DlyndxOrder WHERE draft <> 1 AND Date < @Date) +
                                      (SELECT COUNT(1) FROM T_XunJia_DlyNdx WHERE draft <> 1 AND Date < @Date) +
                                      (SELECT COUNT(1) FROM DlyndxSC WHERE draft <> 1 AND Date < @Date) +
                                      (SELECT COUNT(1) FROM DlyNdxGX WHERE draft <> 1 AND Date < @Date)";
                dbHelper.AddParameter("@Date", startdate);
                return dbHelper.ExecuteIntSQL(s) != 0;
            }
        }

        /// <summary>
        /// 检查是否有已完成初始化但没有开账的单据
        /// </summary>
        /// <returns></returns>
        public static bool CheckHasDly()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same tables as CheckHasDlyByPeriod without a date. dlyndx and DlyndxOrder count
                // only period <> 0. DlyndxSC counts the three listed vchtypes only when period <>
                // 0 and other vchtypes at any period.
                string s = @"SELECT (SELECT COUNT(1) FROM dlyndx WHERE draft <> 1 and period<>0) +
                                      (SELECT COUNT(1) FROM BatchRole) +
                                      (SELECT COUNT(1) FROM DlyndxOrder WHERE draft <> 1 and period<>0) +  
                                      (SELECT COUNT(1) FROM T_XunJia_DlyNdx WHERE draft <> 1) +
                                      (SELECT COUNT(1) FROM DlyndxSC WHERE (draft <> 1 and vchtype not in (181,171,211)) or (draft <> 1 and vchtype in (181,171,211) and period<>0))+
                                      (SELECT COUNT(1) FROM DlyNdxGX WHERE draft <> 1)";
                return dbHelper.ExecuteIntSQL(s) != 0;
            }
        }

        /// <summary>
        /// 检查员工工资
        /// </summary>
        /// <param name="startdate"></param>
        /// <returns></returns>
        public static bool CheckHasGZSalaryDly(string startdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Counts salary rows with a non-zero Total dated before @Date; any match returns
                // true.
                string s = "SELECT COUNT(1) FROM T_GZ_SalaryDly WHERE Total<>0 AND DATE < @Date";
                dbHelper.AddParameter("@Date", startdate);
                return dbHelper.ExecuteIntSQL(s) != 0;
            }
        }

        /// <summary>
        /// 检查警产品工资
        /// </summary>
        /// <param name="startdate"></param>
        /// <returns></returns>
        public static bool CheckHasGZSalaryPiece(string startdate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same test as the salary check, applied to the piece-rate salary table.
                string s = "SELECT COUNT(1) FROM T_GZ_SalaryPiece WHERE Total<>0 AND DATE < @Date";
                dbHelper.AddParameter("@Date", startdate);
                return dbHelper.ExecuteIntSQL(s) != 0;
            }
        }

        /// <summary>
        /// 检查是否有需要生产现金银行数据
        /// </summary>
        public static bool CheckHasCashData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // True if any of the cash daily, bank daily or bank check tables holds at least
                // one row; the IF EXISTS form again yields one scalar.
                string s = @"IF EXISTS (SELECT * FROM dbo.T_CN_CashDailyAccount) OR 
                                 EXISTS(SELECT * FROM dbo.T_CN_BankDailyAccount) OR 
                                 EXISTS(SELECT * FROM dbo.T_CN_BankCheckBill)
                                 SELECT 1
                               ELSE 
                                 SELECT 0";
                return dbHelper.ExecuteIntSQL(s) != 0;
            }
        }

        /// <summary>
        /// 生产现金银行数据
        /// </summary>
        public static void RefreshCashData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rebuilds the cash and bank daily data through the procedure and returns nothing,
                // so failures surface only as exceptions from the helper.
                dbHelper.ExecuteNonQueryProcedure("P_CN_RefreshDailyData");
            }
        }

        public static void IniSettleStock(int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nPeriod", period);
                dbHelper.ExecuteNonQueryProcedure("P_IniOver");
            }
        }
        /// <summary>
        /// Calls the reverse procedure with no parameters; like IniSettleStock it checks no result.
        /// </summary>
        public static void IniReSettleStock()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.ExecuteNonQueryProcedure("P_UnIniOver");
            }
        }

        /// <summary>
        /// cMode "B" runs a manual backup and other modes save a scheduled task. The database name
        /// and backup path come from the current session, and the procedure gets requestTimeOut as
        /// its command timeout. A zero return means success. A SqlException puts its error number
        /// in the return value; any number other than -2 is reported with a mode-specific message.
        /// </summary>
        public static int P_Gbl_UpdateDBTask(string cMode, string fileName, int interval, string startTime, int requestTimeOut)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string szDbName = CurrentUser.GetCurrentPubDBName();
                string szPathName = CommonFunc.GetBackUpPath(szDbName);

                int iTime = 0;
                // An empty startTime sends 0; otherwise the time is reformatted as an HHmmss
                // integer, so "2:30:15 PM" becomes "143015" and then 143000 + 15 = 143015. A
                // non-empty string DateTime.Parse cannot read throws FormatException.
                if (startTime != "") iTime = AppUtils.ToInt32(System.DateTime.Parse(startTime).ToString("HHmmss"));

                dbHelper.AddParameter("@cMode", cMode);
                dbHelper.AddParameter("@DbName", szDbName);
                dbHelper.AddParameter("@PathName", szPathName);
                dbHelper.AddParameter("@FileName", fileName);
                dbHelper.AddParameter("@DateInterval", interval);
                dbHelper.AddParameter("@StartTime", iTime);

                int iRes;
                // Set before execution so a long backup is not cut off by the helper's default
                // timeout.
                dbHelper.CommandTimeout = requestTimeOut;
                try
                {
                    iRes = dbHelper.ExecuteReturnValueProcedure("p_Gbl_UpdateDBTask");
                    CommonFunc.CheckError((cMode == "B" && iRes != 0), "手工备份数据库时发生未知错误，备份失败。");
                    CommonFunc.CheckError((cMode != "B" && iRes != 0), "创建计划任务时发生未知错误，设置保存失败。");
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // SqlClient reports a command timeout as error number -2. In that case no
                    // message is raised and -2 is returned, so callers can tell a timeout from
                    // other failures.
                    iRes = ex.Number;
                    if (iRes != -2)
                    {
                        CommonFunc.CheckError((cMode == "B"), "备份账套时发生未知错误，错误号：{0}。\n请检查服务器磁盘空间是否足够，或与开发商联系解决！", iRes.ToString());
                        CommonFunc.CheckError((cMode != "B"), "创建计划任务时发生未知错误，错误号：{0}。\n请与开发商联系解决！", iRes.ToString());
                    }
                }
                return iRes;
            }
        }

        /// <summary>
        /// delBase and delDraft are sent as bit parameters. Return 11 and 101 have their own
        /// messages and are checked before the catch-all non-zero check, which reports the raw
        /// error number; 0 is the only silent result.
        /// </summary>
        public static void P_Gbl_YearClose(bool delBase, bool delDraft)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@deletebase", delBase);
                dbHelper.AddParameter("@deletedraft", delDraft);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Gbl_YearClose");
                CommonFunc.CheckError(result == 11, "账套还未开账，不能做年结存。或者其他用户已经做了年结存。");
                CommonFunc.CheckError(result == 101, "数据库操作失败，或者查询不到相应的数据。");
                CommonFunc.CheckError(result != 0, "年结存失败，错误号{0}。", result.ToString());
            }
        }

        /// <summary>
        /// Same custom-month procedure as P_Gbl_GetCustomMonth, taking an explicit array instead of
        /// params.
        /// </summary>
        public static DataTable P_BS_Gbl_CustomMonth(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_GBL_CustomMonth", param);
            }            
        }

        /// <summary>
        /// Returns bill-type audit rows from the procedure, with the caller's positional arguments.
        /// </summary>
        public static DataTable QueryMultiLevelProc(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("p_Jxc_GetVchtypeAudit", param);
            }
        }

        public static DataTable CheckAuditBillIsExists(int avchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // UNION ALL over four bill-index tables, keeping duplicates, lists every bill of
                // this type still in audit (Draft = 4) with its VchCode and Number; an empty
                // result means none are pending.
                string sql = @"SELECT VchCode, [Number] FROM Dlyndx WHERE VchType = @Vchtype AND Draft = 4 
                                UNION ALL 
                                SELECT VchCode,[Number] FROM DlyndxSc WHERE VchType = @Vchtype AND Draft = 4  
                                UNION ALL 
                                SELECT VchCode, [Number] FROM DlyNdxOrder WHERE VchType = @Vchtype AND Draft = 4 
                                UNION ALL 
                                SELECT VchCode, [Number] FROM T_XunJia_DlyNdx WHERE VchType = @Vchtype AND Draft = 4";
                dbHelper.AddParameter("@Vchtype", avchtype);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        public static DataTable GetAuditNdx(int avchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Adds two empty varchar(8000) columns, etypeid and efullname, so the returned
                // table already carries those columns with room for long lists.
                string sql = "SELECT *, CAST('' AS varchar(8000)) as etypeid, CAST('' AS varchar(8000)) as efullname FROM AuditNdx WHERE VchType = @Vchtype";
                dbHelper.AddParameter("@Vchtype", avchtype);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        public static DataTable GetAuditDetail(int avchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same approach as GetAuditNdx, adding empty usercode and aduitors columns beside
                // each audit-level row.
                string sql = "SELECT *, CAST('' AS varchar(8000)) as usercode, CAST('' AS varchar(8000)) as aduitors FROM AuditDetail WHERE VchType = @Vchtype";
                dbHelper.AddParameter("@Vchtype", avchtype);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Returns the employees assigned to one level of one bill type, as the procedure computes
        /// them.
        /// </summary>
        public static DataTable GetAuditDetailEmployeeId(int avchtype, int alevel)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchtype", avchtype);
                dbHelper.AddParameter("@nLeveal", alevel);
                return dbHelper.ExecuteProcedure("P_Audit_GetAuditDetailEmployee");
            }
        }

        public static DataTable GetAuditDetailEmployee(int avchtype, int alevel)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns full employee rows for everyone assigned to the given type and level,
                // matched through the EXISTS test against the level's employee table, ordered by
                // user code and then typeid.
                string sql = @"SELECT * FROM Employee e 
                                WHERE Exists (SELECT 1 FROM [AuditDetail-E] WHERE VchType = @Vchtype and Leveal = @Leveal and ETypeID = e.Typeid) 
                                ORDER BY e.UserCode, e.Typeid";
                dbHelper.AddParameter("@Vchtype", avchtype);
                dbHelper.AddParameter("@Leveal", alevel);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        public static DataTable GetAuditOperation()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Lists each login user's employee id under the column name typeid.
                string sql = "Select etypeid as typeid From T_GBL_LoginUser ";
                return dbHelper.ExecuteSQL(sql);
            }
        }

        public static DataTable GetDepartmentEtype()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only departments that are not deleted and have a non-empty etypeid; ISNULL makes
                // a null etypeid count as empty.
                string sql = "select * from dbo.Department where deleted = 0 and isnull(etypeid,'') <> '' order by usercode";
                return dbHelper.ExecuteSQL(sql);
            }
        }

        public static DataTable GetAuditEmployeeId(int avchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the raw special-auditor rows (type and employee id) for one bill type.
                string sql = "SELECT * FROM [AuditNdx-E] WHERE VchType = @Vchtype";
                dbHelper.AddParameter("@Vchtype", avchtype);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        public static DataTable GetAuditEmployee(int avchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same EXISTS pattern as GetAuditDetailEmployee, but against the bill-type-level
                // special-auditor table and without a level filter.
                string sql = @"SELECT * FROM Employee e 
                                WHERE Exists (SELECT 1 FROM [AuditNdx-E] WHERE VchType = @Vchtype and ETypeID = e.Typeid) 
                                ORDER BY e.UserCode, e.Typeid";
                dbHelper.AddParameter("@Vchtype", avchtype);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Runs on the caller's helper, and so inside the caller's transaction. The four values go
        /// to the procedure positionally in this order, and a negative return is how SaveAuditor
        /// detects failure.
        /// </summary>
        public static int OperationVchtypeAuditDetail(int vchtype, int fsonleveal, string auditname, bool deleted, DbHelper dbHelper)
        {
            object[] _params = new object[] { vchtype, fsonleveal, auditname, deleted };
            return dbHelper.ExecuteReturnValueProcedure("p_Jxc_VchtypeAuditDetail", _params);
        }

        /// <summary>
        /// Refuses to change audit settings while any bill of this type is in the audit flow. The
        /// message names the first pending bill number. The check runs before a new helper and
        /// transaction are opened. A negative return from the index procedure rolls back and
        /// returns -1; otherwise SaveAuditor finishes the same transaction.
        /// </summary>
        public static int OperationVchtypeAuditNdx(object[] param, int vchtype, string etypeid, string auditname, System.Collections.IList data)
        {
            DataTable billIsExists = SystemInfoProc.CheckAuditBillIsExists(vchtype);
            // The outer if and the CheckError condition test the same count, and Rows[0] is only
            // read when at least one row exists.
            if (billIsExists.DefaultView.Count > 0)
                CommonFunc.CheckError(billIsExists.DefaultView.Count > 0, string.Format("{0}还有单据在审核流程中，单据号为[{1}]等，\n不能修改该种单据的审核设置。", auditname, billIsExists.Rows[0]["number"].ToString()));

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.BeginTransaction();
                // The transaction is begun here but committed or rolled back inside SaveAuditor,
                // so both methods must keep using this same helper.
                if (dbHelper.ExecuteReturnValueProcedure("p_Jxc_VchtypeAuditNdx", param) < 0)
                {
                    dbHelper.RollbackTransaction();
                    return -1;
                }
                
                return SaveAuditor(vchtype, etypeid, data, dbHelper);
            }
        }

        /// <summary>
        /// Rewrites the auditor setup for one bill type inside the caller's open transaction. It
        /// clears and reinserts the special auditors, then clears the level details and level
        /// auditors, then writes each non-empty level. The method commits at the end, or rolls back
        /// and returns -1 when a level insert fails.
        /// </summary>
        private static int SaveAuditor(int vchtype, string etypeid, System.Collections.IList data,DbHelper dbHelper)
        {

            SystemInfoProc.DelSpecial(vchtype, dbHelper);
            // The loop bound is the number of comma-separated ids, 0 for an empty string, so
            // "E1,E2" inserts two rows and "" inserts none.
            for (int i = etypeid == "" ? 0 : etypeid.Split(',').Length, j = 0; j < i; j++)
            {
                SystemInfoProc.InsertSpecial(vchtype, etypeid.Split(',')[j], dbHelper);
            }

            // Details and level auditors are deleted before the loop so levels from the previous
            // setup do not linger beside the renumbered ones.
            SystemInfoProc.DelDetail(vchtype, dbHelper);
            SystemInfoProc.DelAuditor(vchtype, dbHelper);

            int leveal = 0;
            for (int i = 0; i < data.Count; i++)
            {
                IHashObject obj = (IHashObject)data[i];
                // Rows with neither usercode nor aduitors are skipped without taking a level
                // number. Rows A, blank, B are saved as levels 1 and 2, so the stored levels stay
                // contiguous from 1.
                if (obj.GetValue<string>("usercode", "") == "" && obj.GetValue<string>("aduitors", "") == "")
                {
                    continue;
                }
                leveal++;

                // Each level's detail row is written before its auditors. A negative result rolls
                // back everything done so far in this transaction, the index change included.
                if (SystemInfoProc.OperationVchtypeAuditDetail(vchtype, leveal, obj.GetValue<string>("fullname",""),obj.GetValue<bool>("deleted"),dbHelper) < 0)
                {
                    dbHelper.RollbackTransaction();
                    return -1;
                }
                // Each comma-separated code in usercode becomes one auditor row at this level. An
                // empty usercode still splits into one empty element, so one row is written with
                // an empty id.
                for (int j = 0; j < obj.GetValue<string>("usercode").Split(',').Length; j++)
                {
                    SystemInfoProc.InsertAuditor(vchtype, leveal, obj.GetValue<string>("usercode").Split(',')[j], dbHelper);
                }
            }
            // All deletes and inserts since BeginTransaction are made permanent together here.
            dbHelper.CommitTransaction();
            

            return 0;
        }

        /// <summary>
        /// Removes every level-detail row for the bill type on the caller's helper and returns the
        /// affected count.
        /// </summary>
        public static int DelDetail(int vchtype, DbHelper dbHelper)
        {
            string sql = "DELETE FROM [AuditDetail] WHERE VchType = @Vchtype";
            dbHelper.AddParameter("@Vchtype", vchtype);
            return dbHelper.ExecuteNonQuerySQL(sql);
        }

        /// <summary>
        /// Clears the bill type's special-auditor rows on the caller's helper, which lets
        /// SaveAuditor reinsert them without duplicates.
        /// </summary>
        public static int DelSpecial(int vchtype, DbHelper dbHelper)
        {
            string sql = "DELETE FROM [AuditNdx-E] WHERE VchType = @Vchtype";
            dbHelper.AddParameter("@Vchtype", vchtype);
            return dbHelper.ExecuteNonQuerySQL(sql);
        }

        /// <summary>
        /// Adds one special-auditor row. Each call binds its own parameters just before executing,
        /// so successive calls on the same helper stay independent.
        /// </summary>
        public static int InsertSpecial(int vchtype, string etypeid, DbHelper dbHelper)
        {
            string sql = "INSERT INTO [AuditNdx-E](Vchtype, ETypeID) VALUES(@Vchtype, @EtypeId)";
            dbHelper.AddParameter("@Vchtype", vchtype);
            dbHelper.AddParameter("@EtypeId", etypeid);
            return dbHelper.ExecuteNonQuerySQL(sql);
        }

        /// <summary>
        /// Clears the level-auditor rows for every level of the bill type, not for a single level.
        /// </summary>
        public static int DelAuditor(int vchtype, DbHelper dbHelper)
        {
            string sql = "DELETE FROM [AuditDetail-E] WHERE VchType = @Vchtype";
            dbHelper.AddParameter("@Vchtype", vchtype);
            return dbHelper.ExecuteNonQuerySQL(sql);
        }

        /// <summary>
        /// Adds one auditor at one level; SaveAuditor calls this once per code after that level's
        /// detail row is written.
        /// </summary>
        public static int InsertAuditor(int vchtype, int leveal, string etypeid, DbHelper dbHelper)
        {
            string sql = "INSERT INTO [AuditDetail-E](Vchtype, Leveal, ETypeID) VALUES(@Vchtype, @Leveal, @EtypeId)";
            dbHelper.AddParameter("@Vchtype", vchtype);
            dbHelper.AddParameter("@Leveal", leveal);
            dbHelper.AddParameter("@EtypeId", etypeid);
            return dbHelper.ExecuteNonQuerySQL(sql);
        }

        public static DataTable GetOperator()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                // The constant checked column is false on every row, giving the selection grid a
                // starting value.
                string sql = @"Select l.EtypeId as Typeid, l.UserCode, l.FullName, L.ISMANAGER, CAST(0 AS BIT) as checked  
                                From T_GBL_LoginUser L 
                                Order By l.UserCode";

                return dbHelper.ExecuteSQL(sql);
            }
        }

        public static DataTable GetEverUsedOperator()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The LEFT JOIN keeps login users with no usage row. In SQL Server a descending
                // sort puts their NULL counts last, so the most used receivers come first and the
                // rest follow by user code. The usage rows are matched on the current user's name
                // and the receiver's full name.
                string sql = @"Select l.EtypeId as TypeId, l.UserCode, l.FullName, L.ISMANAGER        
                                From  T_GBL_LoginUser L
		                                left join T_OA_EverUsedReceiver R ON R.ReceiverETypeID = l.FullName AND R.SenderETypeID = @SenderETypeID
                                Order By R.[Count] desc, l.UserCode, l.ETypeID";
                dbHelper.AddParameter("@SenderETypeID", CurrentUser.GetCurrentUserName());
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Passes the current user id and the bill type so the procedure can return the auditors
        /// this user may select for the bill.
        /// </summary>
        public static DataTable GetAuditOperator(int VchType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szEtypeID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@VchType", VchType);
                return dbHelper.ExecuteProcedure("P_Audit_AuditEmployeeSelector");
            }
        }

        public static DataTable GetGroup()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Group is bracketed because it is a reserved word in T-SQL; every column of every
                // group row is returned.
                string sql = " select * from [Group]";
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Every filter is read from param as a string with no default, except comment, which falls
        /// back to empty. The current user id is added so the export follows that user's rights.
        /// </summary>
        public static DataTable p_jxc_Disp_Export(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szBEGINDate", param.GetValue<string>("BeginDate"));
                dbHelper.AddParameter("@szENDDate", param.GetValue<string>("EndDate"));
                dbHelper.AddParameter("@Vchtype", param.GetValue<string>("nvchtype"));
                dbHelper.AddParameter("@szETypeID", param.GetValue<string>("etypeid"));
                dbHelper.AddParameter("@szSummary", param.GetValue<string>("summary"));
                dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("btypeid"));
                dbHelper.AddParameter("@szKTypeID", param.GetValue<string>("ktypeid"));
                dbHelper.AddParameter("@szDTypeID", param.GetValue<string>("projectid"));
                dbHelper.AddParameter("@szComment", param.GetValue<string>("comment",""));
                dbHelper.AddParameter("@Draft", param.GetValue<string>("Draft"));
                dbHelper.AddParameter("@RedOld", param.GetValue<string>("RedOld"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("p_jxc_Disp_Export");
            }
        }

        public static DataTable p_jxc_ExportBillData(HashObject param, out IHashObject outParam)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchcode", param.GetValue<string>("vchcode"));
                dbHelper.AddParameter("@draft", param.GetValue<string>("draft"));
                dbHelper.AddParameter("@Vchtype", param.GetValue<string>("vchtype"));
                dbHelper.AddOutputParameter("@Custom1", "");
                dbHelper.AddOutputParameter("@Custom2", "");
                return dbHelper.ExecuteProcedureAndOutputParameter("p_jxc_ExportBillData", out outParam);
            }
        }

        /// <summary>
        /// Missing usercode, fullname or cmode keys fall back to empty strings; the procedure's
        /// return value is the check result.
        /// </summary>
        public static int p_jxc_CheckImportData(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szUserCode", param.GetValue<string>("usercode", ""));
                dbHelper.AddParameter("@szFullName", param.GetValue<string>("fullname", ""));
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cmode", ""));
                return dbHelper.ExecuteReturnValueProcedure("p_jxc_CheckImportData");
            }
        }

        /// <summary>
        /// Runs on the caller's helper, so the import can share the caller's connection and any
        /// transaction the caller opened.
        /// </summary>
        public static int p_jxc_importDlyndx(DbHelper dbHelper)
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_importDlyndx");
        }

        /// <summary>
        /// Same caller-owned pattern as p_jxc_importDlyndx, for the backup-detail import step.
        /// </summary>
        public static int p_jxc_importbakDly(DbHelper dbHelper)
        {
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_importbakDly");
        }

        /// <summary>
        /// 切换核算类别
        /// </summary>
        public static void P_GBL_ChangeTrade(int tradeId)
        {
            // Switches the trade first, then runs each plug-in procedure listed in the
            // after-change table with @TradeId. With no ORDER BY the plug-ins run in whatever
            // order the query returns them.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@prm_TradeID", tradeId);
                dbHelper.ExecuteReturnValueProcedure("P_GBL_ChangeTrade");

                string sql = "Select ProcName From T_Inf_PlugIn_AfterChangeTrade";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Added inside the loop so each plug-in call gets its own @TradeId; the
                    // plug-in procedures must accept that parameter name.
                    dbHelper.AddParameter("@TradeId", tradeId);
                    dbHelper.ExecuteNonQueryProcedure(dt.Rows[i]["procname"].ToString());
                }
            }
        }

        /// <summary>
        /// 切换成本核算方式
        /// </summary>
        public static int P_Jxc_ChangeCostmode(int costmode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The cost mode is passed as the only positional argument and the procedure's
                // return value is returned unchanged.
                return dbHelper.ExecuteReturnValueProcedure("p_Jxc_ChangeCostmode", new object[] { costmode });
            }
        }

        /// <summary>
        /// 缩短每一级科目的编码长度要验证没有重复的科目
        /// </summary>
        public static void P_Cw_AtypeLenManager(int cmode, int length, string dir)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only return value -5 is reported, meaning shortened codes at this level would
                // collide; dir is used only to name the level in that message.
                int  returnVal = dbHelper.ExecuteReturnValueProcedure("P_CW_AtypeLenManager", new object[] { cmode, length });
                CommonFunc.CheckError(returnVal == -5, string.Format("缩短第{0}级科目编码长度可能导致该级科目编码重复，不能缩短。", dir));
            }
        }

        /// <summary>
        /// Missing keys fall back to mode "R", empty ids, and "0" for level and have; level and
        /// have are sent as strings. This variant returns the procedure's result table.
        /// </summary>
        public static DataTable P_XIWA_PassToken(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode", "R"));
                dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("etypeid", ""));
                dbHelper.AddParameter("@szPassCode", param.GetValue<string>("passcode", ""));
                dbHelper.AddParameter("@nPassLevel", param.GetValue<string>("passlevel", "0"));
                dbHelper.AddParameter("@nPassHave", param.GetValue<string>("passhave", "0"));
                return dbHelper.ExecuteProcedure("P_XIWA_PassToken");
            }
        }

        /// <summary>
        /// Same procedure and defaults as P_XIWA_PassToken, but it returns the procedure's return
        /// value instead of a table.
        /// </summary>
        public static int P_XIWA_WritePassToken(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode","R"));
                dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("etypeid",""));
                dbHelper.AddParameter("@szPassCode", param.GetValue<string>("passcode",""));
                dbHelper.AddParameter("@nPassLevel", param.GetValue<string>("passlevel","0"));
                dbHelper.AddParameter("@nPassHave", param.GetValue<string>("passhave", "0"));
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_PassToken");
            }
        }

        /// <summary>
        /// Does nothing when master.dbo.OnlineZTConfig does not exist. Otherwise it registers the
        /// new database name only when the old name is registered and the new one is not. Renaming
        /// A to B adds B once, and repeat calls add nothing.
        /// </summary>
        public static void OnlineZTConfig(string newZtName, string oldZtName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "IF EXISTS(SELECT 1 FROM sysobjects WHERE id = object_id('master.dbo.OnlineZTConfig') AND type = 'U')" +
                             "SELECT 1 ELSE SELECT 0";
                if (dbHelper.ExecuteIntSQL(sql) == 0)
                    return;

                sql = @" IF EXISTS(SELECT 1 FROM master.dbo.OnlineZTConfig WHERE dbName=@OldZtName) 
                    AND NOT EXISTS(SELECT 1 FROM master.dbo.OnlineZTConfig WHERE dbName=@NewZtName)
                    INSERT INTO master.dbo.OnlineZTConfig(dbName) SELECT @NewZtName";
                dbHelper.AddParameter("@OldZtName", oldZtName);
                dbHelper.AddParameter("@NewZtName", newZtName);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        public static DataTable P_Audit_GetVchtype(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtypes", id);
                return dbHelper.ExecuteProcedure("P_Audit_GetVchtype");
            }
        }

        /// <summary>
        /// Loads the audit configuration of one bill type from the procedure.
        /// </summary>
        public static DataTable P_Audit_LoadVchtypeConfig(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                return dbHelper.ExecuteProcedure("P_Audit_LoadVchtypeConfig");
            }
        }

        /// <summary>
        /// Turns auditing on or off for a built-in bill type; isAudit is an int flag and the
        /// procedure's return value is returned.
        /// </summary>
        public static int P_Audit_SetBillIsAudit(int vchtype, int isAudit)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchType", vchtype);
                dbHelper.AddParameter("@nIsAudit", isAudit);
                return dbHelper.ExecuteReturnValueProcedure("P_Audit_SetBillIsAudit");
            }
        }

        /// <summary>
        /// Same as P_Audit_SetBillIsAudit, but for plug-in bill types.
        /// </summary>
        public static int P_Audit_SetPlugInBillIsAudit(int vchtype, int isAudit)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchType", vchtype);
                dbHelper.AddParameter("@nIsAudit", isAudit);
                return dbHelper.ExecuteReturnValueProcedure("P_Audit_SetPlugInBillIsAudit");
            }
        }


        /// <summary>
        /// Removes one audit level of the bill type and returns the procedure's return value.
        /// </summary>
        public static int P_Audit_DelVchtypeLeveal(int vchtype, int leveal)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@leveal", leveal);
                return dbHelper.ExecuteReturnValueProcedure("P_Audit_DelVchtypeLeveal");
            }
        }

        /// <summary>
        /// Returns the non-query count of the index-creation procedure rather than a return value.
        /// </summary>
        public static int P_Audit_CreateVchtypeNdx(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                return dbHelper.ExecuteNonQueryProcedure("P_Audit_CreateVchtypeNdx");
            }
        }

        /// <summary>
        /// Inserts one audit level with Deleted fixed at 0. It goes through ExecuteIntSQL, and the
        /// scalar result is discarded.
        /// </summary>
        public static void InsertAuditDetail(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", param.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@leveal", param.GetValue<int>("leveal"));
                dbHelper.AddParameter("@fullname", param.GetValue<string>("fullname"));

                dbHelper.AddParameter("@audittype", param.GetValue<int>("audittype"));
                dbHelper.AddParameter("@auditcondition", param.GetValue<string>("auditcondition"));
                
                dbHelper.ExecuteIntSQL(
                "insert into dbo.AuditDetail (Vchtype,Leveal,FullName,Deleted,AuditType,AuditCondition) VALUES(@vchtype, @leveal, @fullname, 0, @audittype, @auditcondition)");
            }
        }

        /// <summary>
        /// Reads vchtype and leveal once and writes one employee row per entry of "etypes", each
        /// with its own operatortype. An empty list writes nothing.
        /// </summary>
        public static void InsertAuditDetailE(HashObject param)
        {
            int vchtype = param.GetValue<int>("vchtype");
            int leveal = param.GetValue<int>("leveal");

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                System.Collections.IList etypes = param.GetValue<System.Collections.IList>("etypes");
                foreach (IHashObject hash in etypes)
                {
                    dbHelper.Insert("[AuditDetail-E]", new string[] { "Vchtype", "Leveal", "EtypeID", "OperatorType" }, new object[] { vchtype, leveal, hash.GetValue<string>("etypeid"), hash.GetValue<int>("operatortype") });

                }
            }
        }

        /// <summary>
        /// Only conditions with a non-blank factor are stored, but rowNo advances for every entry.
        /// For entries a, blank, b the stored rows get RowNo 0 and 2, keeping each one's position
        /// from the input list.
        /// </summary>
        public static void InsertAuditConditionDetail(HashObject param)
        {
            int vchtype = param.GetValue<int>("vchtype");
            int leveal = param.GetValue<int>("leveal");
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                System.Collections.IList etypes = param.GetValue<System.Collections.IList>("conditions");
                int rowNo = 0;
                foreach (IHashObject hash in etypes)
                {
                    string factor = hash.GetValue<string>("factor");
                    if (!string.IsNullOrEmpty(factor) && !string.IsNullOrEmpty(factor.Trim()))
                    {
                        dbHelper.Insert("AuditConditionDetail", new string[] { "Vchtype", "Leveal", "factor", "lowerLimit", "upperLimit", "footing","RowNo" },
                            new object[] { vchtype, leveal, hash.GetValue<string>("factor"), hash.GetValue<double>("lower"), hash.GetValue<double>("upper"), hash.GetValue<string>("footing"), rowNo });
                    }
                    rowNo++;
                }
            }
        }

        public static void P_Audit_CreateAuditOperatorClone(DbHelper dbHelper, int vchtype, int vchcode, int leveal)
        {
            dbHelper.AddParameter("@nVchType", vchtype);
            dbHelper.AddParameter("@nVchcode", vchcode);
            dbHelper.AddParameter("@nLeveal", leveal);
            dbHelper.AddParameter("@nOperator", CurrentUser.GetCurrentUserName());
            dbHelper.ExecuteNonQueryProcedure("P_Audit_CreateAuditOperatorClone");
        }

        /// <summary>
        /// Resets a single bill's audit level on the caller's helper, so it can share the caller's
        /// transaction.
        /// </summary>
        public static void P_Audit_ResetAuditLeveal(DbHelper dbHelper, int vchtype, int vchcode)
        {
            dbHelper.AddParameter("@nVchType", vchtype);
            dbHelper.AddParameter("@nVchcode", vchcode);
            dbHelper.ExecuteNonQueryProcedure("P_Audit_ResetAuditLeveal");
        }

        /// <summary>
        /// Adds the auditing message for one bill on the caller's connection.
        /// </summary>
        public static void P_OA_AddAuditingMessage(DbHelper dbHelper, int vchtype, int vchcode)
        {
            dbHelper.AddParameter("@vchtype", vchtype);
            dbHelper.AddParameter("@vchcode", vchcode);
            dbHelper.ExecuteNonQueryProcedure("P_OA_AddAuditingMessage");
        }

        /// <summary>
        /// Returns, as the procedure's return value, the audit count for built-in bills of this
        /// type.
        /// </summary>
        public static int P_Audit_GetBillAuidtingCount(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchType", vchtype);
                return dbHelper.ExecuteReturnValueProcedure("P_Audit_GetBillAuidtingCount");
            }
        }

        /// <summary>
        /// Plug-in counterpart of P_Audit_GetBillAuidtingCount.
        /// </summary>
        public static int P_Inf_PlugIn_Audit_GetBillAuidtingCount(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchType", vchtype);
                return dbHelper.ExecuteReturnValueProcedure("P_Inf_PlugIn_Audit_GetBillAuidtingCount");
            }
        }

        public static string GetPlugInBillName(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // vchtype is an int, so it is formatted straight into the SQL text instead of
                // being bound as a parameter.
                string sql = string.Format("SELECT BillName FROM T_Inf_PlugIn_BillTableName WHERE Vchtype = {0}", vchtype);
                DataRow row = dbHelper.ExecuteFirstRowSQL(sql);
                // With no matching row the method returns an empty string instead of null.
                if (row != null)
                    return row[0].ToString();
                return "";
            }
        }


        /// <summary>
        /// 获取核算类别列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetTradeList(string mainVersion)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns only trades linked to mainVersion in ProductTrades, sorted by iOrder.
                string sql = @"SELECT t.TradeId, t.cName, t.DalteLinPath 
                                      FROM dbo.Trade AS t 
                                     WHERE EXISTS(SELECT 1 FROM dbo.ProductTrades WHERE MainVersion = @MainVersion AND TradeId = t.TradeId) 
                                     ORDER BY t.iOrder";
                dbHelper.AddParameter("@MainVersion", mainVersion);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 获取科目的级别
        /// </summary>
        public static DataTable GetATypeLevel(int tradeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The CTE takes the longest user code per level from level 2 up. Each level's
                // segment length is its length minus the previous level's. For example, maxima of
                // 4 at level 2 and 6 at level 3 give rows (1, 4) and (2, 2); level 2 has no
                // previous row, so it keeps its full length.
                string sql = @";WITH ATypeLevel AS ( 
                                      SELECT leveal, MAX(LEN(UserCode)) AS CodeLength 
                                        FROM dbo.TradeAtypeCW 
                                       WHERE TradeID = {0} AND leveal >= 2 
                                      GROUP BY leveal) 
                                    SELECT (t.leveal - 1) AS [Level], CASE WHEN ISNULL(t1.CodeLength, 0) = 0 THEN t.CodeLength ELSE t.CodeLength - t1.CodeLength END AS CodeLength 
                                      FROM ATypeLevel AS t LEFT JOIN ATypeLevel AS t1 ON t.leveal = t1.leveal + 1";
                return dbHelper.ExecuteSQL(string.Format(sql, tradeId));
            }
        }

        /// <summary>
        /// 获取核算类别名称
        /// </summary>
        public static string GetTradeName(int tradeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The int trade id is formatted into the query, and the name is read from the
                // first matching row.
                DataRow row = dbHelper.ExecuteFirstRowSQL(string.Format("SELECT cName FROM dbo.Trade WHERE TradeId = {0}", tradeId));
                return row["cname"].ToString();
            }
        }

        /// <summary>
        /// 根据单据类型加载显示在自定义单据界面的字段
        /// </summary>
        public static DataTable P_XIWA_FreeDomBasicSelectSet(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Version is fixed at "BS" here and in every P_XIWA update below, so the
                // procedures only touch that version's settings.
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@Version","BS");
                return dbHelper.ExecuteProcedure("P_XIWA_FreeDomBasicSelectSet");
            }
        }

        /// <summary>
        /// 根据基础档案类型加载基础档案的字段名称
        /// </summary>
        public static DataTable P_XIWA_GetBasicFields(int basicType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the field names of one base-record type.
                dbHelper.AddParameter("@BasicType", basicType);
                return dbHelper.ExecuteProcedure("P_XIWA_GetBasicFields");
            }
        }

        /// <summary>
        /// 更新当个单据当前字段显示列
        /// </summary>
        public static void P_XIWA_UpdateFreeDomBasicSelect(IHashObject param)
        {
            // Updates one column setting of one bill type; all five values are read from param
            // without defaults.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", param.GetValue<int>("VchType"));
                dbHelper.AddParameter("@CMXwColumnNo", param.GetValue<int>("CMXwColumnNo"));
                dbHelper.AddParameter("@BasicType", param.GetValue<int>("BasicType"));
                dbHelper.AddParameter("@ReturnTypeName", param.GetValue<string>("ReturnTypeName"));
                dbHelper.AddParameter("@DataArea", param.GetValue<int>("DataArea"));
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_UpdateFreeDomBasicSelect");
            }
        }

        /// <summary>
        /// 更新所有单据相同字段数列
        /// </summary>
        public static void P_XIWA_UpdateAllBillFreeDomBasicSelect(IHashObject param)
        {
            // Same update without a bill type, so the procedure applies it to every bill that uses
            // the column.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CMXwColumnNo", param.GetValue<int>("CMXwColumnNo"));
                dbHelper.AddParameter("@BasicType", param.GetValue<int>("BasicType"));
                dbHelper.AddParameter("@ReturnTypeName", param.GetValue<string>("ReturnTypeName"));
                dbHelper.AddParameter("@DataArea", param.GetValue<int>("DataArea"));
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_UpdateAllBillFreeDomBasicSelect");
            }
        }

        /// <summary>
        /// 更新除某一种类型单据相同字段数列
        /// </summary>
        public static void P_XIWA_UpdateOtherBillFreeDomBasicSelect(IHashObject param)
        {
            // The given VchType is the one bill the procedure leaves out, while the others sharing
            // the column are updated.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CMXwColumnNo", param.GetValue<int>("CMXwColumnNo"));
                dbHelper.AddParameter("@BasicType", param.GetValue<int>("BasicType"));
                dbHelper.AddParameter("@ReturnTypeName", param.GetValue<string>("ReturnTypeName"));
                dbHelper.AddParameter("@Vchtype", param.GetValue<int>("VchType"));
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_UpdateOtherBillFreeDomBasicSelect");
            }
        }

        /// <summary>
        /// 更新查询引用视图
        /// </summary>
        public static void P_XIWA_UpdateRelationBasicSelect(IHashObject param)
        {
            // Updates the referenced view of one bill type between a source and a destination data
            // type.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", param.GetValue<int>("VchType"));
                dbHelper.AddParameter("@SourceDataType", param.GetValue<int>("SourceDataType"));
                dbHelper.AddParameter("@DestDataType", param.GetValue<int>("DestDataType"));
                dbHelper.AddParameter("@BasicType", param.GetValue<int>("BasicType"));
                dbHelper.AddParameter("@ReturnTypeName", param.GetValue<string>("ReturnTypeName"));
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_UpdateRelationBasicSelect");
            }
        }

        /// <summary>
        /// 更新查询引用视图
        /// </summary>
        public static void P_XIWA_UpdateCustomBasicSelect(IHashObject param)
        {
            // Same as the relation update but with one DataType, for a single bill's custom
            // reference.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", param.GetValue<int>("VchType"));
                dbHelper.AddParameter("@DataType", param.GetValue<int>("DataType"));
                dbHelper.AddParameter("@BasicType", param.GetValue<int>("BasicType"));
                dbHelper.AddParameter("@ReturnTypeName", param.GetValue<string>("ReturnTypeName"));
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_UpdateCustomBasicSelect");
            }
        }

        /// <summary>
        /// 更新所有单据查询引用视图
        /// </summary>
        public static void P_XIWA_UpdateAllBillCustomBasicSelect(IHashObject param)
        {
            // Bill-type-free form of P_XIWA_UpdateCustomBasicSelect, so the change covers all
            // bills.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@DataType", param.GetValue<int>("DataType"));
                dbHelper.AddParameter("@BasicType", param.GetValue<int>("BasicType"));
                dbHelper.AddParameter("@ReturnTypeName", param.GetValue<string>("ReturnTypeName"));
                dbHelper.AddParameter("@Version", "BS");
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_UpdateAllBillCustomBasicSelect");
            }
        }
    }
}
