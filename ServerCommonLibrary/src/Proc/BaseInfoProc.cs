/*
 * Wraps stored procedures for base-information records: group and list lookups, unit trees and
 * lists, approval levels, pre-save checks, and the insert, update and delete flows for account and
 * unit records. The lookups either run on a helper the caller passes in or open their own. The
 * write flows open their own helper and read plug-in procedure names from a configuration table.
 * They then run the "before" procedures, the main procedure and the "after" procedures inside one
 * transaction, rolling back and throwing on a negative hook result. Between procedures each flow
 * clears the command's parameters, because every call on the helper goes through the same command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Proc
{
    public partial class BaseInfoProc
    {

        /// <summary>
        /// 得到分类编号
        /// </summary>
        /// <param name="dbHelper">dbHelper对象</param>
        public static DataTable[] P_XIWA_GetBaseGroup(DbHelper dbHelper)
        {

            // Runs on the caller's helper, so the caller opens and disposes it; no parameters are
            // added, and each result set comes back as one table in the array.
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetBaseGroup");
        }

        /// <summary>
        /// 得到基础信息类型
        /// </summary>
        /// <param name="dbHelper">dbHelper对象</param>
        public static DataTable[] P_XIWA_GetBaseList(DbHelper dbHelper)
        {

            // Same pattern as the group lookup: no parameters, a helper owned by the caller, and
            // one DataTable per result set.
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetBaseList");
        }

        /// <summary>
        /// 基础资料是否已被使用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>存储过程处理后的返回值</returns>
        public static int P_Bas_BaseIsDeleted(params object[] param)
        {
            // Opens and disposes its own helper, so the caller supplies no connection and each
            // call stands alone.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The values in param go to the procedure by position, and only its last output
                // parameter is kept; the (int) cast is an unboxing, so that value must come back
                // as a boxed int or the cast throws.
                int isEnabledFlag = (int)dbHelper.ExecuteOutputLastParameterProcedure("P_BAS_BaseIsDeleted", param);
                return  isEnabledFlag;
            }
        }

        /// <summary>
        /// 删除基础信息
        /// </summary>
        /// <param name="typeId">记录ID号</param>
        /// <param name="dbName">数据库名</param>
        public static void P_Bas_DeleteBaseInfo(string typeId, string dbName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                var result = 0;

                IHashObject retObj2;

                // Plug-in procedures registered for this base-info kind are split by their
                // IsBefore flag: 1 runs before the main delete, and any other converted value runs
                // after it.
                IList<string> listBefore = new List<string>();
                IList<string> listAfter = new List<string>();
                // dbName is bound as @BaseInfo, so only hook rows whose BaseInfo matches it are
                // returned; with no rows both lists stay empty and only the main delete runs.
                var query = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoDelete Where BaseInfo = @BaseInfo";
                dbHelper.AddParameter("@BaseInfo", dbName);
                var dt = dbHelper.ExecuteSQL(query);

                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    // The columns are read by lower-case names although the query selects ProcName
                    // and IsBefore; DataTable column lookup falls back to a case-insensitive
                    // match, so both spellings resolve.
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        listBefore.Add(dt.Rows[i]["procname"].ToString());
                    else
                        listAfter.Add(dt.Rows[i]["procname"].ToString());
                }

                // The transaction starts after the hook lookup, so that query is outside it, while
                // every hook, the main delete and the foreign-currency flag update share it.
                dbHelper.BeginTransaction();
                foreach (var name in listBefore)
                {
                    var proName = name;
                    retObj2 = new HashObject();
                    // Clearing drops @BaseInfo and whatever the previous hook left behind, so each
                    // hook receives exactly @TypeId, @OperatorId and @ErrMsg.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@TypeId", typeId);
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    // @ErrMsg is input-output so the hook can write its reason back; the text is
                    // read from retObj2 only when the hook returns a negative value.
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");

                    result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObj2);

                    // A negative return from any before-hook stops the whole delete: the
                    // transaction is rolled back and the hook's message becomes the exception
                    // text, so the main delete never runs.
                    if (result < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(retObj2.GetValue<string>("@ErrMsg", ""));
                    }
                }

                // The main procedure uses its own lower-case parameter names and an output-only
                // @prm_ErrorMsg, unlike the hooks' input-output @ErrMsg.
                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@typeid", typeId);
                dbHelper.AddParameter("@dbname", dbName);
                dbHelper.AddOutputParameter("@prm_ErrorMsg", "");

                retObj2 = new HashObject();
                result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_DeleteBaseInfo", out retObj2);
                // For codes -5, -50, -51 and -2, the procedure's message is raised with the
                // "cannot be deleted" suffix appended; -3 raises the message unchanged. For
                // example, result -50 with message "A" gives "A，不能被删除。".
                if (result == -5)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception(string.Format("{0}，不能被删除。", retObj2["@prm_ErrorMsg"].ToString()));
                }
                if (result == -50)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception(string.Format("{0}，不能被删除。", retObj2["@prm_ErrorMsg"].ToString()));
                }
                if (result == -51)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception(string.Format("{0}，不能被删除。", retObj2["@prm_ErrorMsg"].ToString()));
                }
                if (result == -3)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception(retObj2["@prm_ErrorMsg"].ToString());
                }
                if (result == -2)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception(string.Format("{0}，不能被删除。", retObj2["@prm_ErrorMsg"].ToString()));
                }
                // -1 and -8021 ignore @prm_ErrorMsg and raise fixed texts written here instead.
                if (result == -1)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception("删除失败，该记录已被删除或数据库忙。");
                }

                if (result == -8021)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception("该存货核算方法已被使用，不能删除。");
                }

                // Only a non-negative result reaches the after-hooks and the commit; a negative
                // code not listed above ends the method with no exception and no commit.
                if (result >= 0)
                {
                    // The foreign-currency flag is recomputed on the same helper inside the
                    // transaction, so its update is undone with everything else if a later
                    // after-hook rolls back.
                    SetAccountForeignInUse(dbHelper);
                    // After-hooks get the same three parameters as the before-hooks, and each one
                    // writes its outputs into its own retObject.
                    foreach (var name in listAfter)
                    {
                        var proName = name;
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@TypeId", typeId);
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        IHashObject retObject = new HashObject();
                        result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObject);
                        if (result < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(retObject.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    // The single commit comes after the last after-hook, so the delete and every
                    // hook's effects are committed together.
                    CommonFunc.CommitTransaction(dbHelper);
                }
            }
        }
        /// <summary>
        /// 审批分级
        /// </summary>
        /// <param name="vchtype">单据种类</param>
        /// <param name="vchcode">单据流水号</param>
        public static DataTable P_Jxc_AuditCenter_AuditLeveal(int vchtype, int vchcode)
        {
            // Opens its own helper; the document type and serial number go in as @nVchtype and
            // @nVchcode, and the procedure's result comes back as one table.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchtype", vchtype);
                dbHelper.AddParameter("@nVchcode", vchcode);
                return dbHelper.ExecuteProcedure("p_jxc_AuditCenter_AuditLeveal");
            }
        }
       
        /// <summary>
        /// 得到往来单位分类树
        /// </summary>
        /// <param name="dbHelper">dbHelper对象</param>
        /// <param name="queryParams">查询参数</param>
        public static DataTable[] P_Base_GetBtypeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // GlobalStaticParams.GetBtypeTreeMode maps the modeType string to the value sent as
            // @clienttype; parID is passed as the raw object stored in the query map.
            dbHelper.AddParameter("@clienttype", GlobalStaticParams.GetBtypeTreeMode(queryParams.GetValue<string>("modeType")));
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            // The key is spelled havaTotal, and callers must use that spelling in queryParams; its
            // int value becomes @bHaveTotal.
            dbHelper.AddParameter("@bHaveTotal", queryParams.GetValue<int>("havaTotal"));
            dbHelper.AddParameter("@IncludeDel", queryParams.GetValue<int>("IncludeDel"));
            // IsManageRights defaults to false when absent; true selects the _Brights variant of
            // the tree procedure, which receives the same five parameters.
            bool IsManageRights = queryParams.GetValue<bool>("IsManageRights", false);
            if (IsManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetBtypeTree_Brights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetBtypeTree");
        }

        /// <summary>
        /// 得到往来单位列表
        /// </summary>
        /// <param name="dbHelper">dbHelper对象</param>
        /// <param name="queryParams">查询参数</param>
        public static DataTable[] P_Base_GetBtypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            // GetBtypeListMode maps modeType to @custom3; @custom2 is always 0, and the filter
            // text goes in @custom1.
            dbHelper.AddParameter("@custom3", GlobalStaticParams.GetBtypeListMode(queryParams.GetValue<string>("modeType")));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@custom2", 0);
            // ToString is called directly on the stored filterStr, so this key must be present
            // with a value, unlike IsMatch and IsManageRights, which have defaults.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            // IsMatch falls back to 0 when the key is missing.
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            // As in the tree lookup, IsManageRights picks the _Brights procedure, and otherwise
            // the plain one runs.
            bool IsManageRights = queryParams.GetValue<bool>("IsManageRights", false);
            if (IsManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetBtypeList_Brights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetBtypeList");
        }
        /// <summary>
        /// Recomputes the state of system setting 88 from the accounts table. Stats becomes 1 when
        /// any non-deleted row in dbo.atypecw has CheckWaiBi = 1, and 0 otherwise. Each UPDATE also
        /// tests the current Stats, so a row already in the target state is left untouched.
        /// </summary>
        private static void SetAccountForeignInUse(DbHelper dbHelper)
        {
            // Runs on the caller's helper and inside its open transaction, and commits nothing
            // itself; the commit or rollback belongs to the calling flow.
            dbHelper.AddParameter("@ConId", 88);
            dbHelper.ExecuteNonQuerySQL(@"IF EXISTS(SELECT 1 FROM dbo.atypecw WHERE deleted = 0 AND CheckWaiBi = 1)
                                        UPDATE dbo.T_GBL_SysCon SET [Stats] = 1 WHERE ConID = @ConId AND [Stats] = 0
                                        ELSE 
                                        UPDATE dbo.T_GBL_SysCon SET [Stats] = 0 WHERE ConID = @ConId AND [Stats] = 1");
        }

        /// <summary>
        /// Inserts an account record from a positional array of at least 24 values, running the
        /// 'AtypeCW' save hooks around P_BAS_InsertANew, and returns that procedure's output map
        /// with its return value under "ret".
        /// </summary>
        public static IHashObject P_Bas_InsertA(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // parid is the parent id the hooks receive; the main procedure still gets param[1]
                // unchanged.
                var parid = param[1].ToString();
                // In mode "S" the last five characters are cut off, so the parent id "0000100002"
                // becomes "00001"; a parent id shorter than five characters makes Substring throw
                // ArgumentOutOfRangeException.
                if (param[0].Equals("S"))
                    parid = parid.Substring(0, parid.Length - 5);

                var result = 0;

                IHashObject retObj2;

                IList<string> listBefore = new List<string>();
                IList<string> listAfter = new List<string>();

                // The hook lookup is fixed to BaseInfo 'AtypeCW', the same hook set the account
                // update reads.
                var query = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'AtypeCW'";
                var dt = dbHelper.ExecuteSQL(query);

                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        listBefore.Add(dt.Rows[i]["procname"].ToString());
                    else
                        listAfter.Add(dt.Rows[i]["procname"].ToString());
                }

                // The hook lookup above runs before the transaction starts; everything from the
                // first before-hook to the commit or rollback shares one transaction.
                dbHelper.BeginTransaction();
                foreach (var name in listBefore)
                {
                    var proName = name;
                    retObj2 = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    // @nIsModify 0 marks the call as an insert, and @TypeId is empty because the
                    // new record has no id yet.
                    dbHelper.AddParameter("@nIsModify", 0);
                    dbHelper.AddParameter("@ParId", parid );
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObj2);
                    if (result < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(retObj2.GetValue<string>("@ErrMsg", ""));
                    }
                }

                dbHelper.Command.Parameters.Clear();
                retObj2 = new HashObject();
                // param[0] to param[23] map in order to the main procedure's inputs; @prm_ErrorMsg
                // and @NewTypeID are input-output and come back in retObj2.
                dbHelper.AddParameter("@prm_cMode", param[0]);
                dbHelper.AddParameter("@prm_Parid", param[1]);
                dbHelper.AddParameter("@prm_dbname", param[2]);
                dbHelper.AddParameter("@prm_FullName", param[3]);
                dbHelper.AddParameter("@prm_Name", param[4]);
                dbHelper.AddParameter("@prm_UserCode", param[5]);
                dbHelper.AddParameter("@prm_Comment", param[6]);
                dbHelper.AddParameter("@prm_Total00", param[7]);
                dbHelper.AddParameter("@prm_namepy", param[8]);
                dbHelper.AddParameter("@prm_Direction", param[9]);
                dbHelper.AddParameter("@prm_CheckCash", param[10]);
                dbHelper.AddParameter("@prm_CheckDep", param[11]);
                dbHelper.AddParameter("@prm_CheckEtype", param[12]);
                dbHelper.AddParameter("@prm_CheckClient", param[13]);
                dbHelper.AddParameter("@prm_CheckBtype", param[14]);
                dbHelper.AddParameter("@prm_CheckQty", param[15]);
                dbHelper.AddParameter("@prm_QtyUnit", param[16]);
                dbHelper.AddParameter("@prm_CheckMtype", param[17]);
                dbHelper.AddParameter("@prm_CheckMtypeID", param[18]);
                dbHelper.AddParameter("@prm_CheckWaiBi", param[19]);
                dbHelper.AddParameter("@prm_CheckWaiBiID", param[20]);
                dbHelper.AddParameter("@prm_CheckJtype", param[21]);
                dbHelper.AddParameter("@prm_SealUpKeep", param[22]);
                dbHelper.AddParameter("@prm_AppCode", param[23]);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");
                dbHelper.AddInputOutputParameter("@NewTypeID", "");


                result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_InsertANew", out retObj2);


                CommonFunc.CheckError(result < 0, retObj2["@prm_ErrorMsg"].ToString());
                
                // "ret" keeps the main procedure's value in the returned map, because result is
                // reused for the after-hooks below.
                retObj2["ret"] = result;
                if (result >= 0)
                {
                    // On success the foreign-currency flag is recomputed inside the transaction
                    // before the after-hooks run.
                    SetAccountForeignInUse(dbHelper);
                    foreach (var name in listAfter)
                    {
                        var proName = name;
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 0);
                        dbHelper.AddParameter("@ParId", parid);
                        // After-hooks receive the id the insert produced, read from @NewTypeID, or
                        // an empty string if that output is missing.
                        dbHelper.AddParameter("@TypeId", retObj2.GetValue<string>("@NewTypeID", ""));
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        IHashObject retObject = new HashObject();
                        result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObject);
                        if (result < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(retObject.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);
                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);
                // The returned map holds the main procedure's output parameters plus "ret";
                // after-hook outputs stay in separate objects and are not merged into it.
                return retObj2;
            }
        }

        /// <summary>
        /// Passes param straight through to P_BAS_InsertCheck, outside any transaction, and returns
        /// its output parameters with the return value added under "ret".
        /// </summary>
        public static IHashObject P_Bas_InsertCheck(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retObj2 = new HashObject();
                var result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_InsertCheck", out retObj2, param);
                retObj2["ret"] = result;
                return retObj2;
            }
        }

        /// <summary>
        /// Runs P_BAS_UpdateCheck the same way as the insert check, but hands back only the output
        /// parameters; the return value is not placed in the map.
        /// </summary>
        public static IHashObject P_Bas_UpdateCheck(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retObj2 = new HashObject();
                var result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_UpdateCheck", out retObj2, param);
                return retObj2;
            }
        }

        public static bool P_Bas_UpdateA(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int result = 0;

                IHashObject retObj2;
                IList<string> listBefore = new List<string>();
                IList<string> listAfter = new List<string>();

                var query = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'AtypeCW'";
                var dt = dbHelper.ExecuteSQL(query);

                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        listBefore.Add(dt.Rows[i]["procname"].ToString());
                    else
                        listAfter.Add(dt.Rows[i]["procname"].ToString());
                }

                // The transaction covers the before-hooks, P_BAS_UpdateANew, the flag update and
                // the after-hooks, and ends in one commit or one rollback.
                dbHelper.BeginTransaction();

                foreach (var name in listBefore)
                {
                    var proName = name;
                    retObj2 = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nIsModify", 1);
                    dbHelper.AddParameter("@ParId", "");
                    dbHelper.AddParameter("@TypeId", param[0]);
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObj2);
                    if (result < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(retObj2.GetValue<string>("@ErrMsg", ""));
                    }
                }

                retObj2 = new HashObject();

                dbHelper.Command.Parameters.Clear();
                // param[0] to param[20] map in order to the update procedure's inputs;
                // @prm_ErrorMsg is the only output read back, and only on failure.
                dbHelper.AddParameter("@prm_TypeId", param[0]);
                dbHelper.AddParameter("@prm_FullName", param[1]);
                dbHelper.AddParameter("@prm_Name", param[2]);
                dbHelper.AddParameter("@prm_UserCode", param[3]);
                dbHelper.AddParameter("@prm_Comment ", param[4]);
                dbHelper.AddParameter("@prm_namepy", param[5]);
                dbHelper.AddParameter("@prm_Direction ", param[6]);
                dbHelper.AddParameter("@prm_CheckCash ", param[7]);
                dbHelper.AddParameter("@prm_CheckDep  ", param[8]);
                dbHelper.AddParameter("@prm_CheckEtype", param[9]);
                dbHelper.AddParameter("@prm_CheckClient ", param[10]);
                dbHelper.AddParameter("@prm_CheckBtype", param[11]);
                dbHelper.AddParameter("@prm_CheckQty", param[12]);
                dbHelper.AddParameter("@prm_QtyUnit ", param[13]);
                dbHelper.AddParameter("@prm_CheckMtype", param[14]);
                dbHelper.AddParameter("@prm_CheckMtypeID", param[15]);
                dbHelper.AddParameter("@prm_CheckWaiBi", param[16]);
                dbHelper.AddParameter("@prm_CheckWaiBiID", param[17]);
                dbHelper.AddParameter("@prm_CheckJtype", param[18]);
                dbHelper.AddParameter("@prm_SealUpKeep", param[19]);
                dbHelper.AddParameter("@prm_AppCode ", param[20]);
           
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_UpdateANew", out retObj2);
                
             
              
                // On success the foreign-currency flag is recomputed and the after-hooks run
                // before the single commit.
                if (result >= 0)
                {
                    SetAccountForeignInUse(dbHelper);
                    foreach (var name in listAfter)
                    {
                        var proName = name;
                        // retObj2 is replaced for each after-hook, so after this loop it no longer
                        // holds the update procedure's outputs.
                        retObj2 = new HashObject();
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 1);
                        dbHelper.AddParameter("@ParId", "");
                        dbHelper.AddParameter("@TypeId", param[0]);
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObj2);
                        if (result < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(retObj2.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);
                }
                else
                {
                    // A negative update result rolls back and throws the procedure's
                    // @prm_ErrorMsg; retObj2 still holds the update's outputs at this point
                    // because the after-hook loop did not run.
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw new Exception(retObj2["@prm_ErrorMsg"].ToString());
                }

                // result here is either the update's value or the last after-hook's value, and
                // both are non-negative on this path.
                return result >= 0;
            }
        }


        /// <summary>
        /// Inserts a unit record from at least 41 positional values, running the 'Btype' save hooks
        /// around P_Bas_InsertB, and returns that procedure's outputs with its return value under
        /// "result". Its return codes are turned into messages only after the using block ends.
        /// </summary>
        public static IHashObject P_BS_Bas_InsertB(params object[] param)
        {
            var ret = 0;
            IHashObject retObj2 = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                var result = 0;

                IList<string> listBefore = new List<string>();
                IList<string> listAfter = new List<string>();
                var query = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Btype'";
                var dt = dbHelper.ExecuteSQL(query);
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        listBefore.Add(dt.Rows[i]["procname"].ToString());
                    else
                        listAfter.Add(dt.Rows[i]["procname"].ToString());
                }

                dbHelper.BeginTransaction();
                foreach (var name in listBefore)
                {
                    var proName = name;
                    retObj2 = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nIsModify", 0);
                    // The parent id goes to the hooks exactly as given; there is no trimming here,
                    // unlike the mode "S" case of the account insert.
                    dbHelper.AddParameter("@ParId", param[0]);
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObj2);
                    if (result < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(retObj2.GetValue<string>("@ErrMsg", ""));
                    }
                }

                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@Parid", param[0]);
                dbHelper.AddParameter("@dbname", param[1]);
                dbHelper.AddParameter("@FullName", param[2]);
                dbHelper.AddParameter("@Name", param[3]);
                dbHelper.AddParameter("@UserCode", param[4]);
                dbHelper.AddParameter("@Area", param[5]);
                dbHelper.AddParameter("@TelAndAddress", param[6]);
                dbHelper.AddParameter("@PostCode", param[7]);
                dbHelper.AddParameter("@Person", param[8]);
                dbHelper.AddParameter("@TaxNumber", param[9]);
                dbHelper.AddParameter("@Account", param[10]);
                dbHelper.AddParameter("@Artotal00", param[11]);
                dbHelper.AddParameter("@Aptotal00", param[12]);
                dbHelper.AddParameter("@Comment", param[13]);
                dbHelper.AddParameter("@namepy", param[14]);
                dbHelper.AddParameter("@isclient", param[15]);
                dbHelper.AddParameter("@SettleId", param[16]);
                dbHelper.AddParameter("@AreatypeId", param[17]);
                dbHelper.AddParameter("@fax", param[18]);
                dbHelper.AddParameter("@preprice", param[19]);
                dbHelper.AddParameter("@upperlimit", param[20]);
                dbHelper.AddParameter("@aplimit", param[21]);
                dbHelper.AddParameter("@Rdate", param[22]);  
                dbHelper.AddParameter("@deleted", param[23]);
                dbHelper.AddParameter("@BankAcount", param[24]);
                dbHelper.AddParameter("@Email", param[25]);
                dbHelper.AddParameter("@ETypeID", param[26]);
                dbHelper.AddParameter("@isWeiWai", param[27]);
                dbHelper.AddParameter("@AttnID", param[28]);
                dbHelper.AddParameter("@TaxRegNum", param[29]);
                dbHelper.AddParameter("@Mobile", param[30]);
                dbHelper.AddParameter("@SettleMode", param[31]);
                dbHelper.AddParameter("@Comment1", param[32]);
                dbHelper.AddParameter("@Comment2", param[33]);
                dbHelper.AddParameter("@Comment3", param[34]);
                dbHelper.AddParameter("@Comment4", param[35]);
                dbHelper.AddParameter("@Comment5", param[36]);
                dbHelper.AddParameter("@Comment6", param[37]);
                dbHelper.AddParameter("@Comment7", param[38]);
                dbHelper.AddParameter("@Comment8", param[39]);
                dbHelper.AddParameter("@bQuality", param[40]);
                // @InputNo receives the current user's name, whereas the hooks receive the user
                // id.
                dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserName());
                dbHelper.AddInputOutputParameter("@NewTypeID", "");
                // The main procedure's value is kept in ret, apart from result, so the after-hook
                // results below cannot overwrite it.
                ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bas_InsertB", out retObj2);

                // A negative ret rolls back here without throwing; the code checks after the using
                // block then choose the message.
                if (ret >= 0)
                {
                    foreach (var name in listAfter)
                    {
                        var proName = name;
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 0);
                        dbHelper.AddParameter("@ParId", param[0]);
                        dbHelper.AddParameter("@TypeId", retObj2.GetValue<string>("@NewTypeID", ""));
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        IHashObject retObject = new HashObject();
                        result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proName, out retObject);
                        if (result < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(retObject.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);
                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);
            }

            // These checks run after the helper has been disposed and the transaction ended; each
            // one pairs a single return code with its text, and -8 and -2 share one message.
            CommonFunc.CheckError(ret == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(ret == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(ret == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(ret == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(ret == -8 || ret == -2, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(ret == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(ret == -10, "该地区已被分类,请重新选择。");
            CommonFunc.CheckError(ret == -11, "该地区已被删除,请重新选择。");

            // param[15] "0" marks a business unit. Then -12 to -14 name the unit from param[2].
            // Any other value reads -14 as a deleted staff member and -15 as a staff member
            // already classified. For example, ret -14 with param[15] "1" selects the staff
            // message.
            if (param[15].ToString() == "0")		//如果是往来单位
            {
                CommonFunc.CheckError(ret == -12, string.Format("往来单位{0}在委外业务单据中被使用过，不能取消委外加工单位。", param[2]));
                CommonFunc.CheckError(ret == -13, string.Format("往来单位{0}存在期初数据，不能取消委外加工单位。", param[2]));
                CommonFunc.CheckError(ret == -14, string.Format("往来单位{0}在存货中被设为缺省供应商，不能停用。", param[2]));
            }
            else
            {

                CommonFunc.CheckError(ret == -14, "该职员已被删除,请重新选择。");
                CommonFunc.CheckError(ret == -15, "该职员已被分类,请重新选择。");
            }
            CommonFunc.CheckError(ret == -16, "该结算单位已被删除,请重新选择。");
            CommonFunc.CheckError(ret == -17, "该结算单位已被分类,请重新选择。");
            CommonFunc.CheckError(ret == -20, "此记录与父记录单位类型不一致，请检查。");
            CommonFunc.CheckError(ret == -101, "该记录父项已被停用，不能再分类。");
            // The main procedure's code is stored under "result" here, a different key from the
            // "ret" used by the account insert.
            retObj2["result"] = ret;
            return retObj2;
        }
    }
}
