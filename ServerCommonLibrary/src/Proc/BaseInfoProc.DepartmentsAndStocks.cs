/*
 * Passes base-data requests to stored procedures through a DbHelper. Department and warehouse
 * inserts and updates share one flow. They read plug-in procedure names for the entity from
 * T_Inf_PlugIn_BaseInfoSave and split them by IsBefore, then open a transaction and run each
 * before-hook and then the main procedure. After-hooks run only if the main result is
 * non-negative; the method then commits or rolls back and maps negative codes to messages through
 * CommonFunc.CheckError. A hook that returns below zero rolls back and throws its @ErrMsg text.
 * The other methods bind a few parameters and run one procedure, on their own DbHelper or on one
 * the caller passes in.
 */
using Galbenia.Web.Script;
using System.Collections.Generic;
using System;
using System.Data;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Proc
{

    public partial class BaseInfoProc
    {
        /// <summary>
        /// 保存流水顺序号
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_XIWA_SerialNumberRules(IHashObject param)
        {
            // Opens its own DbHelper, which the using block disposes. Each key missing from param
            // falls back to "" or 0, so even an empty param still calls the procedure.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode", ""));
                dbHelper.AddParameter("@ID", param.GetValue<int>("ID", 0));
                dbHelper.AddParameter("@Code", param.GetValue<string>("Code", ""));
                dbHelper.AddParameter("@FullName", param.GetValue<string>("FullName", ""));
                dbHelper.AddParameter("@Default", param.GetValue<int>("Default", 0));
                dbHelper.AddParameter("@SNFormat", param.GetValue<string>("SNFormat", ""));
                // Negative SNLex is clamped to 0: -3 becomes 0, while 5 stays 5. The value is read
                // from param twice.
                dbHelper.AddParameter("@SNLex", param.GetValue<int>("SNLex", 0) < 0 ? 0 : param.GetValue<int>("SNLex", 0));
                // Returns the procedure's return value as it is; no code is mapped to an error
                // here.
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_SerialNumberRules");
            }
        }

        /// <summary>
        /// 基础资料 新增 部门
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_BS_Bas_InsertD(object[] param, string procName, string basemode)
        {
            // Stays 0 unless the main procedure runs; the error checks after the using block read
            // it.
            int retVal = 0;

            // Reassigned by the before-hooks and then by the main procedure. The caller gets the
            // main procedure's output set with a "result" key added, so @NewTypeID is among the
            // returned values.
            IHashObject result = new HashObject();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int QY = 0;
                //保存之前
                IList<string> procNameListBefore = new List<string>();
                IList<string> procNameListAfter = new List<string>();

                // Plug-in registry rows for departments. An empty table leaves both lists empty,
                // and the insert then runs with no hooks. This query runs before BeginTransaction,
                // so it is outside the transaction.
                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'DepartMent'";
                // Columns are read below by lowercase names; DataRow lookup falls back to a
                // case-insensitive match, so these still find ProcName and IsBefore.
                DataTable dt = dbHelper.ExecuteSQL(sql);
                int i;
                for (i = 0; i < dt.Rows.Count; i++)
                {
                    // Only IsBefore equal to 1 makes a before-hook; any other value, for example 0
                    // or 2, puts the procedure in the after list.
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                    {
                        procNameListBefore.Add(dt.Rows[i]["procname"].ToString());
                    }
                    else
                    {
                        procNameListAfter.Add(dt.Rows[i]["procname"].ToString());
                    }
                }
                // Every call from here up to the commit or rollback shares this transaction. A
                // failing after-hook therefore also undoes the department row the main procedure
                // inserted.
                dbHelper.BeginTransaction();
                string proc;
                IHashObject resultAfter;
                foreach (string procNameBefore in procNameListBefore)
                {
                    proc = procNameBefore;
                    result = new HashObject();
                    // The same Command serves every call, so without this clear the earlier call's
                    // parameters would be sent again.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nIsModify", 0);
                    // Before-hooks get the parent ID and an empty @TypeId, since no new ID exists
                    // yet; @nIsModify 0 here against 1 in the update lets a hook tell insert from
                    // edit.
                    dbHelper.AddParameter("@ParId", param[0]);
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out result);

                    // A negative hook result stops the save before the main procedure runs. The
                    // exception carries the hook's @ErrMsg, or "" if that value is absent.
                    if (QY < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(result.GetValue<string>("@ErrMsg", ""));
                    }
                }

                dbHelper.Command.Parameters.Clear();
                // param is positional: index 0 parent ID, 1 full name, 2 user code, 3 comment, 4
                // NamePy, 5 deleted flag, 6 EtypeID. An array shorter than seven throws
                // IndexOutOfRangeException.
                dbHelper.AddParameter("@Parid", param[0]);
                dbHelper.AddParameter("@FullName", param[1]);
                dbHelper.AddParameter("@UserCode", param[2]);
                dbHelper.AddParameter("@Comment", param[3]);
                dbHelper.AddParameter("@NamePy", param[4]);
                dbHelper.AddParameter("@deleted", param[5]);
                dbHelper.AddParameter("@EtypeID", param[6]);
                // Output slot for the ID that the procedure creates; the after-hooks read it back
                // from result.
                dbHelper.AddInputOutputParameter("@NewTypeID", "");

                // The procedure name comes from the caller, so any procedure that takes these
                // parameters and @NewTypeID can run in this flow.
                retVal = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName, out result);
                // A non-negative code means success: the after-hooks run and the transaction
                // commits. Any negative code rolls back without running the after-hooks and falls
                // through to the checks below.
                if (retVal >= 0)
                {
                    foreach (string procNameBefore in procNameListAfter)
                    {
                        proc = procNameBefore;
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 0);
                        dbHelper.AddParameter("@ParId", param[0]);
                        // Each after-hook receives the ID returned in @NewTypeID, or "" if that
                        // value is missing from result.
                        dbHelper.AddParameter("@TypeId", result.GetValue<string>("@NewTypeID", ""));
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        // Using a separate object for after-hook output keeps the main procedure's
                        // output in result intact for the caller.
                        resultAfter = new HashObject();
                        //保存之后
                        QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out resultAfter);
                        if (QY < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(resultAfter.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);

                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);
            }

            // Each line pairs one return code with its message, and -8 and -2 share one message.
            // Only a matching code makes a condition true, so a code listed nowhere here, such as
            // -6, or any code of 0 or above reaches the caller in result.
            CommonFunc.CheckError(-1 == retVal, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(-3 == retVal, "父亲ID号不存在。");
            CommonFunc.CheckError(-4 == retVal, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(-5 == retVal, "该记录已被删除，请检查。");
            CommonFunc.CheckError(-8 == retVal || -2 == retVal, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(-9 == retVal, "此记录的编号或全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(-11 == retVal, "部门主管被其他用户删除，请重新选择。");
            CommonFunc.CheckError(-12 == retVal, "部门主管被其他用户分类，请重新选择。");
            CommonFunc.CheckError(-13 == retVal, "部门主管已离职，请重新选择。");
            CommonFunc.CheckError(-14 == retVal, "部门主管必须为操作员，请重新选择。");
            CommonFunc.CheckError(-101 == retVal, "该记录父项已被停用，不能再分类。");
            // Set after the checks, so the caller sees the raw code from the main procedure.
            result["result"] = retVal;
            return result;
        }

        /// <summary>
        /// 基础资料 修改 部门
        /// </summary>
        /// <param name="param"></param>
        /// <param name="procName"></param>
        /// <param name="basemode"></param>
        /// <returns></returns>
        public static int P_BS_Bas_UpdateD(object[] param, string procName, string basemode)
        {
            // Unlike the insert, this method returns the bare code rather than a result object,
            // and no new ID is read back.
            int retVal = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int QY = 0;
                //保存之前
                IList<string> procNameListBefore = new List<string>();
                IList<string> procNameListAfter = new List<string>();
                IHashObject result;
                // This is the same registry query as the department insert, so insert and update
                // share one set of hooks. The hooks tell the two apart by @nIsModify.
                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'DepartMent'";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                int i;
                for (i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                    {
                        procNameListBefore.Add(dt.Rows[i]["procname"].ToString());
                    }
                    else
                    {
                        procNameListAfter.Add(dt.Rows[i]["procname"].ToString());
                    }
                }
                dbHelper.BeginTransaction();
                string proc;
                foreach (string procNameBefore in procNameListBefore)
                {
                    proc = procNameBefore;
                    result = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    // @nIsModify 1 marks an edit. The before-hooks get param[0] as @ParId, while
                    // the after-hooks below get it as @TypeId.
                    dbHelper.AddParameter("@nIsModify", 1);
                    dbHelper.AddParameter("@ParId", param[0]);
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out result);

                    if (QY < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(result.GetValue<string>("@ErrMsg", ""));
                    }
                }

                dbHelper.Command.Parameters.Clear();

                // Unlike the insert, param is handed over whole rather than bound by name, so its
                // element order is what this call passes on.
                retVal = dbHelper.ExecuteReturnValueProcedure(procName, param);
                if (retVal >= 0)
                {
                    foreach (string procNameBefore in procNameListAfter)
                    {
                        proc = procNameBefore;
                        //保存之后
                        result = new HashObject();
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 1);
                        // After an edit, @ParId is empty and the edited record's ID, param[0],
                        // goes in @TypeId.
                        dbHelper.AddParameter("@ParId", "");
                        dbHelper.AddParameter("@TypeId", param[0]);
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out result);
                        if (QY < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(result.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);

                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);
            }

            // Same codes as the insert up to -14, plus -102 to -104 for the deactivation cases.
            // The insert's -101 has no message here.
            CommonFunc.CheckError(-1 == retVal, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(-3 == retVal, "父亲ID号不存在。");
            CommonFunc.CheckError(-4 == retVal, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(-5 == retVal, "该记录已被删除，请检查。");
            CommonFunc.CheckError(-8 == retVal || -2 == retVal, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(-9 == retVal, "此记录的编号或全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(-11 == retVal, "部门主管被其他用户删除，请重新选择。");
            CommonFunc.CheckError(-12 == retVal, "部门主管被其他用户分类，请重新选择。");
            CommonFunc.CheckError(-13 == retVal, "部门主管已离职，请重新选择。");
            CommonFunc.CheckError(-14 == retVal, "部门主管必须为操作员，请重新选择。");
            CommonFunc.CheckError(-102 == retVal, "该记录已被分类，不能停用。");
            CommonFunc.CheckError(-103 == retVal, "已被审批流选择作为审核对象的部门，该部门的部门主管不能为空。");
            CommonFunc.CheckError(-104 == retVal, "该部门对应的部门主管处于审核流中，停用前请先修改审核人。");
            return retVal;
        }

        /// <summary>
        /// 基础资料 保存 仓库
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_BS_Bas_InsertK(object[] param)
        {
            int retVal = 0;
            IHashObject result = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int QY = 0;
                //保存之前
                IList<string> procNameListBefore = new List<string>();
                IList<string> procNameListAfter = new List<string>();

                // Same plug-in flow as the department methods, but the registry rows come from
                // BaseInfo 'Ktype'.
                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Ktype'";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                int i;
                for (i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                    {
                        procNameListBefore.Add(dt.Rows[i]["procname"].ToString());
                    }
                    else
                    {
                        procNameListAfter.Add(dt.Rows[i]["procname"].ToString());
                    }
                }
                dbHelper.BeginTransaction();
                string proc;
                IHashObject resultAfter;
                foreach (string procNameBefore in procNameListBefore)
                {
                    proc = procNameBefore;
                    result = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nIsModify", 0);
                    dbHelper.AddParameter("@ParId", param[0]);
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out result);

                    if (QY < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(result.GetValue<string>("@ErrMsg", ""));
                    }
                }

                dbHelper.Command.Parameters.Clear();
                // Positional param: 0 parent ID, 1 dbname, 2 full name, 3 name, 4 user code, 5
                // comment, 6 namepy, 7 deleted, 8 bPosition; nine elements are needed.
                dbHelper.AddParameter("@Parid", param[0]);
                dbHelper.AddParameter("@dbname", param[1]);
                dbHelper.AddParameter("@FullName", param[2]);
                dbHelper.AddParameter("@Name", param[3]);
                dbHelper.AddParameter("@UserCode", param[4]);
                dbHelper.AddParameter("@Comment", param[5]);
                dbHelper.AddParameter("@namepy", param[6]);
                dbHelper.AddParameter("@deleted", param[7]);
                dbHelper.AddParameter("@bPosition", param[8]);
                dbHelper.AddInputOutputParameter("@NewTypeID", "");
                // Unlike P_BS_Bas_InsertD, the procedure name is fixed here rather than passed in.
                retVal = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bas_InsertK", out result);
                if (retVal >= 0)
                {
                    foreach (string procNameBefore in procNameListAfter)
                    {
                        proc = procNameBefore;
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 0);
                        dbHelper.AddParameter("@ParId", param[0]);
                        // The new warehouse ID from @NewTypeID reaches each after-hook, or "" if
                        // that value is missing.
                        dbHelper.AddParameter("@TypeId", result.GetValue<string>("@NewTypeID", ""));
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        resultAfter = new HashObject();
                        //保存之后
                        QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out resultAfter);
                        if (QY < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(resultAfter.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);

                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);
            }

            // 仓库对其他数据的影响判断
            CommonFunc.CheckError(-1 == retVal, "该记录已被删除，不能再分类。");
            // Warehouse inserts map the same codes as department inserts, minus -11 to -14, which
            // concern department heads.
            CommonFunc.CheckError(-3 == retVal, "父亲ID号不存在。");
            CommonFunc.CheckError(-4 == retVal, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(-5 == retVal, "该记录已被删除，请检查。");
            CommonFunc.CheckError(-8 == retVal || -2 == retVal, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(-9 == retVal, "此记录的编号或全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(-101 == retVal, "该记录父项已被停用，不能再分类。");
            result["result"] = retVal;
            return result;
        }

        /// <summary>
        /// 基础资料 更新 仓库
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_BS_Bas_UpdateK(object[] param)
        {
            // Mirrors P_BS_Bas_UpdateD, using the 'Ktype' hooks and the fixed P_Bas_UpdateK
            // procedure, and returns the raw code.
            int retVal = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int QY = 0;
                //保存之前
                IList<string> procNameListBefore = new List<string>();
                IList<string> procNameListAfter = new List<string>();
                IHashObject result;
                string sql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Ktype'";
                DataTable dt = dbHelper.ExecuteSQL(sql);
                int i;
                for (i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                    {
                        procNameListBefore.Add(dt.Rows[i]["procname"].ToString());
                    }
                    else
                    {
                        procNameListAfter.Add(dt.Rows[i]["procname"].ToString());
                    }
                }
                dbHelper.BeginTransaction();
                string proc;
                foreach (string procNameBefore in procNameListBefore)
                {
                    proc = procNameBefore;
                    result = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@nIsModify", 1);
                    dbHelper.AddParameter("@ParId", param[0]);
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out result);

                    if (QY < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(result.GetValue<string>("@ErrMsg", ""));
                    }
                }

                dbHelper.Command.Parameters.Clear();
                // As in the department update, the whole param array goes to the procedure.
                retVal = dbHelper.ExecuteReturnValueProcedure("P_Bas_UpdateK", param);
                if (retVal >= 0)
                {
                    foreach (string procNameAfter in procNameListAfter)
                    {
                        proc = procNameAfter;
                        //保存之后
                        result = new HashObject(); //提示内容
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 1); //1编辑
                        dbHelper.AddParameter("@ParId", "");
                        // As in the department update, the edited warehouse ID goes in @TypeId and
                        // @ParId is empty.
                        dbHelper.AddParameter("@TypeId", param[0]);
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        QY = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out result);
                        if (QY < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(result.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);

                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);
            }

            // 仓库对其他数据的影响判断
            CommonFunc.CheckError(-1 == retVal, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(-3 == retVal, "父亲ID号不存在。");
            CommonFunc.CheckError(-4 == retVal, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(-5 == retVal, "该记录已被删除，请检查。");
            CommonFunc.CheckError(-8 == retVal || -2 == retVal, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(-9 == retVal, "此记录的编号或全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(-102 == retVal, "该记录已被分类，不能停用。");
            // Here -103 means a storage location uses the warehouse, while in the department
            // update it concerns the department head. The same code carries a different message
            // for each entity.
            CommonFunc.CheckError(-103 == retVal, "该仓库已被货位使用，不能停用。");
            return retVal;
        }

        /// <summary>
        /// 获取往来单位代码列表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="rec"></param>
        /// <returns></returns>
        public static DataTable[] P_BAS_GetBtypeOtherCodeList(DbHelper dbHelper, int rec)
        {
            //添加参数
            dbHelper.AddParameter("@rec", rec);
            //执行设置
            return dbHelper.ExecuteProcedureEx("P_BAS_GetBtypeOtherCodeList");
        }

        /// <summary>
        /// 保存往来单位代码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_BAS_SaveBtypeOtherCode(HashObject param)
        {
            // Opens its own helper. Unlike the other methods here, these reads pass no default
            // value.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The keys differ from the parameter names: NdxXml is sent as @NdxData and
                // DetailXml as @DetailData.
                dbHelper.AddParameter("@Rec", param.GetValue<int>("Rec"));
                dbHelper.AddParameter("@NdxData", param.GetValue<string>("NdxXml"));
                dbHelper.AddParameter("@DetailData", param.GetValue<string>("DetailXml"));

                // Returns the procedure's return value unchecked, leaving its meaning to the
                // caller.
                return dbHelper.ExecuteReturnValueProcedure("P_BAS_SaveBtypeOtherCode");
            }
        }

        /// <summary>
        /// 删除往来单位代码
        /// </summary>
        /// <param name="rec"></param>
        public static void P_BAS_DeleteBtypeOtherCode(int rec)
        {
            // Deletes by Rec with a single procedure call and no transaction; nothing is returned.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Rec", rec);

                dbHelper.ExecuteNonQueryProcedure("P_BAS_DeleteBtypeOtherCode");
            }
        }

        /// <summary>
        /// 通过存货卡删除代码
        /// </summary>
        /// <param name="ptypeid"></param>
        public static void P_BAS_DeleteBtypeOtherCode_Ptype(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The Ptype and Btype variants delete by a different key, each through its own
                // procedure.
                dbHelper.AddParameter("@ptypeid", ptypeid);

                dbHelper.ExecuteNonQueryProcedure("P_BAS_DeleteBtypeOtherCode_Ptype");
            }
        }

        /// <summary>
        /// 通过往来单位删除代码
        /// </summary>
        /// <param name="btypeid"></param>
        public static void P_BAS_DeleteBtypeOtherCode_Btype(string btypeid)
        {
            // Same shape as the Ptype variant, keyed by btypeid under @BtypeId.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeId", btypeid);

                dbHelper.ExecuteNonQueryProcedure("P_BAS_DeleteBtypeOtherCode_Btype");
            }
        }

        /// <summary>
        /// 检测物料
        /// </summary>
        /// <returns></returns>
        public static DataTable P_Base_GetTestItemTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // Wraps Assistant1 in semicolons and upper-cases it so that only whole tokens match.
            // For example, "buy;Produce" becomes ";BUY;PRODUCE;", which makes @bBuy and @bProduce
            // true and @bConsign false. A token such as "BUYER" does not match ";BUY;".
            string assitant1 = ";" + queryParams.GetValue<string>("Assistant1", "").ToUpper() + ";";
            // queryParams["parID"] is passed with no default. Parameters are added to the caller's
            // helper without clearing it, so any already on its command go along too.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            // @IncludeDel is always 0 from this method.
            dbHelper.AddParameter("@IncludeDel", 0);
            dbHelper.AddParameter("@bBuy", assitant1.IndexOf(";BUY;") >= 0);
            dbHelper.AddParameter("@bProduce", assitant1.IndexOf(";PRODUCE;") >= 0);
            dbHelper.AddParameter("@bConsign", assitant1.IndexOf(";CONSIGN;") >= 0);

            return dbHelper.ExecuteProcedure("P_XIWA_GetTestItemTree");
        }

        /// <summary>
        /// 检测物料
        /// </summary>
        /// <returns></returns>
        public static DataTable P_Base_GetTestItemList(DbHelper dbHelper, IHashObject queryParams)
        {
            // Same token test as the tree method; an empty Assistant1 gives ";;", which sets all
            // three flags false.
            string assitant1 = ";" + queryParams.GetValue<string>("Assistant1", "").ToUpper() + ";";
            // filterStr has no default and ToString is called on it, so a null value throws
            // NullReferenceException here.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@bBuy", assitant1.IndexOf(";BUY;") >= 0);
            dbHelper.AddParameter("@bProduce", assitant1.IndexOf(";PRODUCE;") >= 0);
            dbHelper.AddParameter("@bConsign", assitant1.IndexOf(";CONSIGN;") >= 0);
            // IsMatch is 0 when absent.
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetTestItemList");
        }

        /// <summary>
        /// 客户合同价表
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable[] P_Jxc_GetCustomerAgreeMentPriceList(DbHelper dbHelper, string btypeId, int showUnit)
        {
            //添加参数
            dbHelper.AddParameter("@BtypeID", btypeId);
            // Only the caller's helper is used; nothing is opened or disposed here, so its
            // lifetime stays with the caller.
            dbHelper.AddParameter("@ShowUnit", showUnit);
            //执行设置
            return dbHelper.ExecuteProcedureEx("P_Jxc_GetCustomerAgreeMentPriceList");
        }

        /// <summary>
        /// 获取促销价明细
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable[] P_Jxc_GetPtypePromotionPriceList(DbHelper dbHelper, IHashObject queryParams)
        {
            //添加参数
            dbHelper.AddParameter("@BtypeID", queryParams.GetValue<string>("BtypeID", ""));
            // All four dates go through as strings, "" when missing. Their format is whatever the
            // caller supplies, since no typed date is built here.
            dbHelper.AddParameter("@BillBeginDate", queryParams.GetValue<string>("BillBeginDate", ""));
            dbHelper.AddParameter("@BillEndDate", queryParams.GetValue<string>("BillEndDate", ""));
            dbHelper.AddParameter("@ValidBeginDate", queryParams.GetValue<string>("ValidBeginDate", ""));
            dbHelper.AddParameter("@ValidEndDate", queryParams.GetValue<string>("ValidEndDate", ""));
            //执行设置
            return dbHelper.ExecuteProcedureEx("P_Jxc_GetPtypePromotionPriceList");
        }

        /// <summary>
        /// 从往来单位查询核对基础资料
        /// </summary>
        /// <param name="infoName">basemode</param>
        /// <param name="xml"></param>
        public static DataTable P_Jxc_CheckBaseInfo_Btype(string infoName, string xml)
        {
            // Opens and disposes its own helper. The returned DataTable is an in-memory table, so
            // it stays usable after the using block closes the helper.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@InfoName", infoName);
                dbHelper.AddParameter("@Xml", xml);
                return dbHelper.ExecuteProcedure("P_Jxc_CheckBaseInfo_Btype");
            }
        }

        /// <summary>
        /// 检测价格单保存
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_PriceMakeBill_Check(string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // xml is the only parameter and this method does not inspect it.
                dbHelper.AddParameter("@Xml", xml);
                return dbHelper.ExecuteProcedure("P_Jxc_PriceMakeBill_Check");
            }
        }
    }
}
