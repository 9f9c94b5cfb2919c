/*
 * Static data-access helpers for base-information records. They wrap stored procedures and a few
 * SQL selects: single-record lookups, tree and list queries for departments, workshops and brand
 * types, and three save routines. Some methods open their own DbHelper in a using block; others
 * take the caller's DbHelper, add parameters to it and execute on it. The brand insert, type
 * insert and type update share one flow: read hook procedure names from T_Inf_PlugIn_BaseInfoSave,
 * split them by IsBefore, then run the before-hooks, the main procedure and the after-hooks inside
 * one transaction. After the connection is disposed, the main procedure's return code is matched
 * against code/message pairs through CommonFunc.CheckError and is returned under "result".
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Proc
{
    public partial class BaseInfoProc
    {
        /// <summary>
        /// 保存字段属性和帮助属性
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_CW_SetCommonAtype(object[] param)
        {
            // The helper exists only for this call and is disposed when the procedure returns. The
            // elements of param are passed positionally, so their order must match the procedure's
            // parameter list.
            using (DbHelper baseDB = AppUtils.CreateDBHelper())
            {
                return baseDB.ExecuteNonQueryProcedure("P_CW_SetCommonAtype", param);
            }
        }

        /// <summary>
        /// 单据类型树型列表默认查询
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>
        public static DataTable P_Jxc_GetVchtypeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // Runs on the caller's helper, so the connection and any open transaction belong to
            // the caller.
            return dbHelper.ExecuteProcedure("P_JXC_GetVchTypeTree");
        }

        /// <summary>
        /// 单据类型列表默认查询
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>
        public static DataTable P_Jxc_GetVchtypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            return dbHelper.ExecuteProcedure("P_JXC_GetVchTypeList");
        }

        /// <summary>
        /// 根据TypeID查询出该Ptype
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public static IHashObject GetPtypeList(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The id is bound as a parameter, and only the first matching row comes back as an
                // IHashObject.
                string sql = @"select * from Ptype where TypeID = @TypeId";
                dbHelper.AddParameter("@TypeId", ptypeid);
                return dbHelper.SelectFirstRow(sql);
            }
        }

        /// <summary>
        /// 获取界面上基础资料的基本信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject GetBSBaseInfo(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The ";1" suffix is SQL Server's numbered-procedure syntax for group number 1.
                // Only the first row of the result is converted; any further rows are dropped.
                DataTable retTable = dbHelper.ExecuteProcedure("P_BAS_GetBaseInfo;1", param);
                return DbHelper.DataTableFirstRowToObject(retTable);
            }
        }

        /// <summary>
        /// 获取界面上基础资料的基本信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_BS_Bas_GetBaseInfo(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Calls the same procedure without the suffix and returns the whole table instead
                // of just its first row.
                return dbHelper.ExecuteProcedure("P_BAS_GetBaseInfo", param);
            }
        }

        /// <summary>
        /// 插入品牌分类数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_BS_Bas_InsertBrand(object[] param)
        {
            // ret and new_type_id are declared outside the using block so that the error checks
            // and the result object after disposal can still read them. ret stays 0 only if an
            // exception leaves the block first.
            int ret = 0;
            string new_type_id = "";
            using (DbHelper baseDB = AppUtils.CreateDBHelper())
            {
                int funcCode = 0;
                IHashObject paramObj = new HashObject();
                IList<string> procBeforList = new List<string>();
                IList<string> procAfterList = new List<string>();

                // Hook procedures are registered per base-info kind. Here only the 'BrandType'
                // rows are read, and the read happens before the transaction starts.
                string strSql = "Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'BrandType'";
                DataTable dt = baseDB.ExecuteSQL(strSql);
                for (int i = 0; i < dt.Rows.Count; ++i)
                {
                    // IsBefore equal to 1 puts the procedure in the before list. Any other value
                    // sends it to the after list. Both lists keep the order in which the rows are
                    // returned.
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        procBeforList.Add(dt.Rows[i]["procname"].ToString());
                    else
                        procAfterList.Add(dt.Rows[i]["procname"].ToString());
                }
                // Everything from here until commit or rollback runs in one transaction:
                // before-hooks, the insert and after-hooks.
                baseDB.BeginTransaction();
                foreach (string strProcName in procBeforList)
                {
                    paramObj = new HashObject();
                    // The helper's command is reused for every call. Without this clear, the
                    // previous procedure's parameters would be sent again along with the new ones.
                    baseDB.Command.Parameters.Clear();

                    // Before-hooks get nIsModify 0 (insert), the parent id from param[0], an empty
                    // TypeId because the record does not exist yet, the operator and an in/out
                    // ErrMsg that the hook can fill.
                    baseDB.AddParameter("@nIsModify", 0);
                    baseDB.AddParameter("@ParId", param[0]);
                    baseDB.AddParameter("@TypeId", "");
                    baseDB.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    baseDB.AddInputOutputParameter("@ErrMsg", "");

                    // A negative return value from any hook aborts the whole save.
                    funcCode = baseDB.ExecuteOutputParameterProcedureAndReturnValue(strProcName, out paramObj);
                    if (funcCode < 0)
                    {
                        // Rolling back first undoes the work of the hooks that already ran. The
                        // thrown message is the hook's ErrMsg, or an empty string if the hook did
                        // not set it.
                        CommonFunc.RollbackTransaction(baseDB);
                        throw new Exception(paramObj.GetValue<string>("@ErrMsg",""));
                    }

                }

                paramObj = new HashObject();
                baseDB.Command.Parameters.Clear();

                // Fixed layout: param[0] parent id, [1] dbname, [2] full name, [3] user code, [4]
                // comment, [5] pinyin name, [6] deleted flag. param therefore needs at least seven
                // elements.
                baseDB.AddParameter("@ParId", param[0]);
                baseDB.AddParameter("@dbname", param[1]);
                baseDB.AddParameter("@FullName", param[2]);
                baseDB.AddParameter("@UserCode", param[3]);
                baseDB.AddParameter("@Comment", param[4]);
                baseDB.AddParameter("@NamePy", param[5]);
                baseDB.AddParameter("@deleted", param[6]);
                // The procedure writes the generated id into this in/out parameter.
                baseDB.AddInputOutputParameter("@BrandTypeID", "");

                // ret decides between commit and rollback, and it also selects the error message
                // after the block.
                ret = baseDB.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_InsertQ", out paramObj);
                // Falls back to an empty string if the output is missing. The after-hooks read the
                // same value again from paramObj.
                new_type_id = paramObj.GetValue<string>("@BrandTypeID", "");

                // Zero and positive codes count as success; any negative code rolls back without
                // running the after-hooks.
                if (ret >= 0)
                {
                    foreach (string strProcName in procAfterList)
                    {
                        baseDB.Command.Parameters.Clear();

                        baseDB.AddParameter("@nIsModify", 0);
                        // After-hooks for a brand insert get an empty ParId and the newly
                        // generated id as TypeId.
                        baseDB.AddParameter("@ParId", "");
                        baseDB.AddParameter("@TypeId", paramObj.GetValue<string>("@BrandTypeID", ""));
                        baseDB.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        baseDB.AddInputOutputParameter("@ErrMsg", "");
                        // The after-hook output goes into a separate object, so paramObj keeps
                        // @BrandTypeID for the following hooks in the loop.
                        IHashObject afterObj = new HashObject();
                        funcCode = baseDB.ExecuteOutputParameterProcedureAndReturnValue(strProcName, out afterObj);
                        if (funcCode < 0)
                        {
                            CommonFunc.RollbackTransaction(baseDB);
                            throw new Exception(afterObj.GetValue<string>("@ErrMsg",""));
                        }

                    }
                    // Commits only after every after-hook has returned a non-negative value.
                    CommonFunc.CommitTransaction(baseDB);
                }
                else
                    CommonFunc.RollbackTransaction(baseDB);
            }
            // These checks run after the connection is closed. Each pairs one return code with a
            // message; for example, -4 means an identical record already exists. A code of 0 or
            // above matches none of them.
            CommonFunc.CheckError(ret == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(ret == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(ret == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(ret == -5, "该记录已被删除，请检查。");
            // Codes -8 and -2 share one message: the parent record is already in use and cannot be
            // subdivided.
            CommonFunc.CheckError(ret == -8 || ret == -2, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(ret == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            CommonFunc.CheckError(ret == -101, "该记录父项已被停用，不能再分类。");

            // The caller gets both the raw return code and the new id (an empty string when no id
            // was produced).
            HashObject retObj = new HashObject();
            retObj["result"] = ret;
            retObj["NewTypeID"] = new_type_id;
            return retObj;
        }
        /// <summary>
        /// 插入修改分类数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_BS_Bas_InsertType(object[] param, string procName,string basemode)
        {
            // data receives the main procedure's output parameters and is the object returned. The
            // caller therefore gets @NewTypeID along with "result".
            IHashObject data = new HashObject();
            int ret = 0;
            using (DbHelper baseDB = AppUtils.CreateDBHelper())
            {
                int funcCode = 0;
                IHashObject paramObj = new HashObject();
                IList<string> procBeforList = new List<string>();
                IList<string> procAfterList = new List<string>();
                string basetype = "";
                // Maps the mode to its hook key in the plug-in table. Modes TI, Z, R and any
                // unlisted value leave basetype empty, so no hooks are looked up and only the main
                // procedure runs.
                if     (basemode == "CT1") basetype = "Custom1";
                else if (basemode == "CT2") basetype = "Custom2";
                else if (basemode == "CT3") basetype = "Custom3";
                else if (basemode == "CT4") basetype = "Custom4";
                else if (basemode == "E") basetype = "Employee";
                else if (basemode == "PS") basetype = "Position";
                else if (basemode == "D") basetype = "DepartMent";

                if(!string.IsNullOrEmpty(basetype))
                {
                    // The key inserted into the SQL text comes only from the fixed mapping above,
                    // never from the caller.
                    string strSql = string.Format("Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = '{0}'", basetype);
                    DataTable dt = baseDB.ExecuteSQL(strSql);
                    for (int i = 0; i < dt.Rows.Count; ++i)
                    {
                        if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                            procBeforList.Add(dt.Rows[i]["procname"].ToString());
                        else
                            procAfterList.Add(dt.Rows[i]["procname"].ToString());
                    }
                }
                // Before-hooks, the main procedure and after-hooks all share this transaction.
                baseDB.BeginTransaction();
                foreach (string strProcName in procBeforList)
                {
                    paramObj = new HashObject();
                    baseDB.Command.Parameters.Clear();

                    // nIsModify 0 tells the hooks this is an insert. The parent id comes from
                    // param[0], as in the brand insert.
                    baseDB.AddParameter("@nIsModify", 0);
                    baseDB.AddParameter("@ParId", param[0]);
                    baseDB.AddParameter("@TypeId", "");
                    baseDB.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    baseDB.AddInputOutputParameter("@ErrMsg", "");

                    funcCode = baseDB.ExecuteOutputParameterProcedureAndReturnValue(strProcName, out paramObj);
                    if (funcCode < 0)
                    {
                        CommonFunc.RollbackTransaction(baseDB);
                        throw new Exception(paramObj.GetValue<string>("@ErrMsg", ""));
                    }

                }


                // Removes the last hook's parameters before the main procedure's parameters are
                // bound.
                baseDB.Command.Parameters.Clear();
                // Each mode binds its own positional layout from param. The required lengths are:
                // CT modes, D's predecessor layout Z/R 6; D 7; PS 8; TI 12; E 19. A mode not
                // listed binds nothing and still calls procName.
                if (basemode == "CT1" || basemode == "CT2" ||
                    basemode == "CT3" || basemode == "CT4")
                {
                    // 插入数据
                    baseDB.AddParameter("@Parid", param[0]);
                    baseDB.AddParameter("@FullName", param[1]);
                    baseDB.AddParameter("@UserCode", param[2]);
                    baseDB.AddParameter("@Comment", param[3]);
                    baseDB.AddParameter("@NamePy", param[4]);
                    baseDB.AddParameter("@deleted  ", param[5]);
                    // Every branch ends with this output, which the after-hooks read as the new
                    // record's id.
                    baseDB.AddInputOutputParameter("@NewTypeID", "");
                }
                else if (basemode == "E")
                {
                    // Employee layout: param[4] is the department, [9] the birthday, [12] the
                    // deleted flag, and [13] through [18] are duty date, account, sex, ID,
                    // education and birthplace.
                    baseDB.AddParameter("@Parid", param[0]);
                    baseDB.AddParameter("@dbname", param[1]);
                    baseDB.AddParameter("@FullName", param[2]);
                    baseDB.AddParameter("@UserCode", param[3]);
                    baseDB.AddParameter("@Department", param[4]);
                    baseDB.AddParameter("@Tel", param[5]);
                    baseDB.AddParameter("@Address", param[6]);
                    baseDB.AddParameter("@comment", param[7]);
                    baseDB.AddParameter("@namepy", param[8]);
                    baseDB.AddParameter("@birthday", param[9]);
                    baseDB.AddParameter("@upperlimit", param[10]);
                    baseDB.AddParameter("@clerk", param[11]);
                    baseDB.AddParameter("@deleted", param[12]);
                    baseDB.AddParameter("@OnDutyDate", param[13]);
                    baseDB.AddParameter("@Account", param[14]);
                    baseDB.AddParameter("@Sex", param[15]);
                    baseDB.AddParameter("@ID", param[16]);
                    baseDB.AddParameter("@Education", param[17]);
                    baseDB.AddParameter("@BirthPlace", param[18]);

                    baseDB.AddInputOutputParameter("@NewTypeID", "");
                }
                else if (basemode == "PS")
                {
                    baseDB.AddParameter("@Parid", param[0]);
                    baseDB.AddParameter("@FullName", param[1]);
                    baseDB.AddParameter("@Name", param[2]);
                    baseDB.AddParameter("@UserCode", param[3]);
                    baseDB.AddParameter("@Comment", param[4]);
                    baseDB.AddParameter("@namepy", param[5]);
                    baseDB.AddParameter("@KtypeID", param[6]);
                    baseDB.AddParameter("@deleted", param[7]);

                    baseDB.AddInputOutputParameter("@NewTypeID", "");
                }
                else if (basemode == "D")
                {
                    baseDB.AddParameter("@Parid", param[0]);
                    baseDB.AddParameter("@FullName", param[1]);
                    baseDB.AddParameter("@UserCode", param[2]);
                    baseDB.AddParameter("@Comment", param[3]);
                    baseDB.AddParameter("@NamePy", param[4]);
                    baseDB.AddParameter("@deleted", param[5]);
                    // A department also carries an employee id as param[6]; return codes -11 and
                    // -12 below are matched to messages about that person.
                    baseDB.AddParameter("@EtypeID", param[6]);

                    baseDB.AddInputOutputParameter("@NewTypeID", "");
                }
                else if (basemode == "TI")
                {
                    baseDB.AddParameter("@Parid", param[0]);
                    baseDB.AddParameter("@FullName", param[1]);
                    baseDB.AddParameter("@Name", param[2]);
                    baseDB.AddParameter("@UserCode", param[3]);
                    baseDB.AddParameter("@Comment", param[4]);
                    baseDB.AddParameter("@NamePY", param[5]);
                    baseDB.AddParameter("@EtypeID", param[6]);
                    baseDB.AddParameter("@TestStandard", param[7]);
                    baseDB.AddParameter("@Buy", param[8]);
                    baseDB.AddParameter("@Produce", param[9]);
                    baseDB.AddParameter("@Consign", param[10]);
                    baseDB.AddParameter("@deleted", param[11]);

                    baseDB.AddInputOutputParameter("@NewTypeID", "");
                }
                else if (basemode == "Z" || basemode == "R")
                {
                    baseDB.AddParameter("@ParId", param[0]);
                    baseDB.AddParameter("@FullName", param[1]);
                    baseDB.AddParameter("@UserCode", param[2]);
                    baseDB.AddParameter("@Comment", param[3]);
                    baseDB.AddParameter("@NamePy", param[4]);
                    baseDB.AddParameter("@deleted", param[5]);

                    baseDB.AddInputOutputParameter("@NewTypeID", "");
                }

                // procName comes from the caller, so the caller's param layout must match the
                // branch chosen by basemode.
                ret = baseDB.ExecuteOutputParameterProcedureAndReturnValue(procName, out data);
                if (ret >= 0)
                {
                    foreach (string strProcName in procAfterList)
                    {
                        paramObj = new HashObject();

                        baseDB.Command.Parameters.Clear();

                        baseDB.AddParameter("@nIsModify", 0);
                        // Unlike the brand insert, the after-hooks here get the parent id from
                        // param[0] as well as the new id.
                        baseDB.AddParameter("@ParId", param[0]);
                        // Read from data, which holds the main procedure's outputs. paramObj is
                        // overwritten by each hook's own output.
                        baseDB.AddParameter("@TypeId", data.GetValue<string>("@NewTypeID", ""));
                        baseDB.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        baseDB.AddInputOutputParameter("@ErrMsg", "");
                        

                        funcCode = baseDB.ExecuteOutputParameterProcedureAndReturnValue(strProcName, out paramObj);
                        if (funcCode < 0)
                        {
                            CommonFunc.RollbackTransaction(baseDB);
                            throw new Exception(paramObj.GetValue<string>("@ErrMsg", ""));
                        }

                    }
                    // Commits only after all after-hooks succeed; a negative main-procedure code
                    // rolls back instead.
                    CommonFunc.CommitTransaction(baseDB);
                }
                else
                    CommonFunc.RollbackTransaction(baseDB);

            }
            // These codes share their meaning across all modes; for example, -3 means the parent
            // id does not exist.
            CommonFunc.CheckError(ret == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(ret == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(ret == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(ret == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(ret == -8 || ret == -2, "该记录父项已被使用，不能再分类。");
            // The CT modes get a shorter -9 message saying the record cannot be added. All other
            // modes get the message that points to the base-info settings module.
            if (basemode == "CT1" || basemode == "CT2" ||
                basemode == "CT3" || basemode == "CT4")
                CommonFunc.CheckError(ret == -9, "编号或全名与其它记录相同，不能增加。");
            else
                CommonFunc.CheckError(ret == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
            
            // Codes from -11 upward are reused with different meanings per mode. For example, -11
            // means the department was deleted for E, the warehouse was deleted for PS, the
            // supervisor was deleted for D, and the inspector was deleted for TI.
            if (basemode == "E")
            {
                CommonFunc.CheckError(ret == -11, "该部门已被删除,请重新选择。");
                CommonFunc.CheckError(ret == -13, "该部门已被分类,请重新选择。");
                CommonFunc.CheckError(ret == -12, "该职员已被设置为操作员,不能做离职操作。");
                // For E, -101 is matched here to a "parent has left" message, before the generic
                // -101 check below.
                CommonFunc.CheckError(ret == -101, "该记录父项已离职，不能再分类。");
                CommonFunc.CheckError(ret == -102, "该记录已被分类，不能离职。");
            }
            if (basemode == "PS")
            {
                CommonFunc.CheckError(ret == -11, "指定仓库已被删除,不能保存。");
                CommonFunc.CheckError(ret == -12, "指定仓库已被分类,不能保存。");
                CommonFunc.CheckError(ret == -13, "指定仓库未启用货位管理,不能保存。");
                CommonFunc.CheckError(ret == -14, "指定仓库已被停用,不能保存。");
            }
            if (basemode == "D")
            {
                CommonFunc.CheckError(ret == -11, "部门主管被其他用户删除，请重新选择。");
                CommonFunc.CheckError(ret == -12, "部门主管被其他用户分类，请重新选择。");
            }
            if (basemode == "TI")
            {
                CommonFunc.CheckError(ret == -11, "该检验员已被删除，不能保存。");
                CommonFunc.CheckError(ret == -12, "该检验员已被分类，不能保存。");
            }
            // Applies to every mode, including E, which was already checked above with its own
            // wording.
            CommonFunc.CheckError(ret == -101, "该记录父项已被停用，不能再分类。");

            // The return code is added alongside the output parameters already in data.
            data["result"] = ret;
            return data;
        }

        /// <summary>
        /// 插入修改分类数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IHashObject P_BS_Bas_UpdateType(object[] param, string procName, string basemode)
        {
            // Declared outside the using block so the checks after disposal can read it. No new id
            // is produced on update, so only this code is returned.
            int ret = 0;
            using (DbHelper baseDB = AppUtils.CreateDBHelper())
            {
                int funcCode = 0;
                IHashObject paramObj = new HashObject();
                IList<string> procBeforList = new List<string>();
                IList<string> procAfterList = new List<string>();
                string basetype = "";
                // Same mapping as the insert, plus Q mapped to BrandType. As a result, brand
                // updates run the same hooks that P_BS_Bas_InsertBrand runs on insert.
                if (basemode == "CT1") basetype = "Custom1";
                else if (basemode == "CT2") basetype = "Custom2";
                else if (basemode == "CT3") basetype = "Custom3";
                else if (basemode == "CT4") basetype = "Custom4";
                else if (basemode == "E") basetype = "Employee";
                else if (basemode == "PS") basetype = "Position";
                else if (basemode == "D") basetype = "DepartMent";
                else if (basemode == "Q") basetype = "BrandType";

                if (!string.IsNullOrEmpty(basetype))
                {
                    string strSql = string.Format("Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = '{0}'", basetype);
                    DataTable dt = baseDB.ExecuteSQL(strSql);
                    for (int i = 0; i < dt.Rows.Count; ++i)
                    {
                        if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                            procBeforList.Add(dt.Rows[i]["procname"].ToString());
                        else
                            procAfterList.Add(dt.Rows[i]["procname"].ToString());
                    }
                }
                // The before-hooks, the update and the after-hooks are committed or rolled back
                // together.
                baseDB.BeginTransaction();
                foreach (string strProcName in procBeforList)
                {
                    paramObj = new HashObject();
                    baseDB.Command.Parameters.Clear();

                    // nIsModify 1 marks an update for the hooks. param[0] goes in as ParId here
                    // and as TypeId for the after-hooks.
                    baseDB.AddParameter("@nIsModify", 1);
                    baseDB.AddParameter("@ParId", param[0]);
                    baseDB.AddParameter("@TypeId", "");
                    baseDB.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    baseDB.AddInputOutputParameter("@ErrMsg", "");

                    funcCode = baseDB.ExecuteOutputParameterProcedureAndReturnValue(strProcName, out paramObj);
                    if (funcCode < 0)
                    {
                        CommonFunc.RollbackTransaction(baseDB);
                        throw new Exception(paramObj.GetValue<string>("@ErrMsg", ""));
                    }

                }

                // Clears the hook parameters because the main procedure receives its values
                // positionally from param.
                baseDB.Command.Parameters.Clear();

                // No output parameters are read, so the update depends only on the return code.
                // Zero or above counts as success.
                ret = baseDB.ExecuteReturnValueProcedure(procName, param);
                if (ret >= 0)
                {
                    foreach (string strProcName in procAfterList)
                    {
                        paramObj = new HashObject();

                        baseDB.Command.Parameters.Clear();

                        baseDB.AddParameter("@nIsModify", 1);
                        // After-hooks for an update get an empty ParId and param[0] as the id of
                        // the record being changed.
                        baseDB.AddParameter("@ParId", "");
                        baseDB.AddParameter("@TypeId", param[0]);
                        baseDB.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        baseDB.AddInputOutputParameter("@ErrMsg", "");


                        funcCode = baseDB.ExecuteOutputParameterProcedureAndReturnValue(strProcName, out paramObj);
                        if (funcCode < 0)
                        {
                            CommonFunc.RollbackTransaction(baseDB);
                            throw new Exception(paramObj.GetValue<string>("@ErrMsg",""));
                        }

                    }
                    // Reached only when the update and every after-hook return non-negative codes.
                    CommonFunc.CommitTransaction(baseDB);
                }
                else
                    CommonFunc.RollbackTransaction(baseDB);

            }

            // Same common code/message pairs as the insert. Any code of 0 or above matches none of
            // them.
            CommonFunc.CheckError(ret == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(ret == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(ret == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(ret == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(ret == -8 || ret == -2, "该记录父项已被使用，不能再分类。");
            // As in the insert, the CT modes use a shorter -9 message, which here says the record
            // cannot be modified.
            if (basemode == "CT1" || basemode == "CT2" ||
                basemode == "CT3" || basemode == "CT4")
                CommonFunc.CheckError(ret == -9, "编号或全名与其它记录相同，不能修改。");
            else
                CommonFunc.CheckError(ret == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");            

            // On update, E adds -14 (the employee is a department supervisor and cannot leave) and
            // checks -102 with an employee-specific message.
            if (basemode == "E")
            {
                CommonFunc.CheckError(ret == -11, "该部门已被删除,请重新选择。");
                CommonFunc.CheckError(ret == -12, "该职员已被设置为操作员，不能做离职操作。");
                CommonFunc.CheckError(ret == -13, "该部门已被分类,请重新选择。");
                CommonFunc.CheckError(ret == -14, "该职员已被设置为部门主管,不能做离职操作。");
                CommonFunc.CheckError(ret == -102, "该记录已被分类，不能离职。");
            }
            if (basemode == "PS")
            {
                CommonFunc.CheckError(ret == -11, "指定仓库已被删除,不能保存。");
                CommonFunc.CheckError(ret == -12, "指定仓库已被分类,不能保存。");
                CommonFunc.CheckError(ret == -13, "指定仓库未启用货位管理,不能保存。");
                CommonFunc.CheckError(ret == -14, "指定仓库已被停用,不能保存。");
            }
            if (basemode == "D")
            {
                CommonFunc.CheckError(ret == -11, "部门主管被其他用户删除，请重新选择。");
                CommonFunc.CheckError(ret == -12, "部门主管被其他用户分类，请重新选择。");
            }
            // Mode K has no entry in the hook mapping above, so it only affects which message is
            // chosen here.
            if (basemode == "K")
            {
                CommonFunc.CheckError(ret == -103, "该仓库已被货位使用，不能停用。");
            }
            if (basemode == "TI")
            {
                CommonFunc.CheckError(ret == -11, "该检验员已被删除，不能保存。");
                CommonFunc.CheckError(ret == -12, "该检验员已被分类，不能保存。");
                // -15 is checked only for TI and only on update.
                CommonFunc.CheckError(ret == -15, "该记录已被分类，不能设置检验员。");
            }
            // Generic -102 applies to every mode. For E, the employee-specific -102 message is
            // checked earlier.
            CommonFunc.CheckError(ret == -102, "该记录已被分类，不能停用。");  
            // Only the code is returned; the update produces no new id.
            HashObject retObj = new HashObject();
            retObj["result"] = ret;
            return retObj;
        }

        /// <summary>
        /// 获取 基本属性配置数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable GetBasicConfig(object[] param)
        {
            using (DbHelper baseDB = AppUtils.CreateDBHelper())
            {
                // The elements of param are passed positionally, and the full result table is
                // returned.
                return  baseDB.ExecuteProcedure("P_BAS_GetBasicConfig", param);
            }
            
        }

        /// <summary>
        /// 更新基础资料属性 基本资料配置相关数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static bool UpdateBasicConfig(object[] param)
        {
            using (DbHelper baseDB = AppUtils.CreateDBHelper())
            {
                // Any return value of zero or more yields true; a negative value yields false.
                int ret = baseDB.ExecuteReturnValueProcedure("P_BAS_GetBasicConfig", param);
                return ret >= 0;
            }
            
        }

        /// <summary>
        /// 根据BTypeid查询出该btype
        /// </summary>
        /// <param name="btypeid"></param>
        /// <returns></returns>
        public static IHashObject GetBtypeList(string btypeid,int isclient)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // SettleTypeId and SettleTypeName fall back to the record's own typeid and
                // FullName when SettleBTypeId is NULL or empty. Otherwise they come from the
                // self-join b1. For example, SettleBTypeId '' gives SettleTypeId = b.typeid. The
                // left joins keep the row even without a matching area or employee; those names
                // are then NULL.
                string sql = @"SELECT b.*, a.fullName as areaName, e.fullName as eName, 
                                      CASE WHEN ISNULL(b.SettleBTypeId, '') = '' THEN b.typeid ELSE b.SettleBTypeId END AS SettleTypeId,
                                      CASE WHEN ISNULL(b.SettleBTypeId, '') = '' THEN b.FullName ELSE b1.FullName END as SettleTypeName  
                                FROM btype as b 
                                    left join Areatype as a on b.areatypeid = a.typeid 
                                    left join Employee  as e on b.etypeid = e.typeId 
                                    left join btype as b1 on b.SettleBTypeId = b1.typeId
                                where b.TypeID = @TypeId and b.isclient = @isClient";
                dbHelper.AddParameter("@TypeId", btypeid);
                // Both the id and isclient must match, so an existing id with a different isclient
                // value returns no row.
                dbHelper.AddParameter("@isClient", isclient);
                return dbHelper.SelectFirstRow(sql);
            }
        }

        /// <summary>
        /// 获取单据查询界面审核时审核信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable GetAuditDetail(params object[] param)
        {
            using (DbHelper baseDB = AppUtils.CreateDBHelper())
            {
                // The elements of param are passed positionally, and all rows come back.
                return baseDB.ExecuteProcedure("p_jxc_AuditCenter_AuditDetail", param);
            }
        }

        /********************************基础信息相关信息*****************************************/

        #region
        /// <summary>
        /// 部门树型列表
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>
        public static DataTable P_Base_GetDepartmentTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // Binds on the caller's helper, so parameters must be added here before the call to
            // ExecuteProcedure. The parent comes from the "parID" key, and IncludeDel is fixed at
            // 0.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetDepartmentTree");
        }

        /// <summary>
        /// 部门树型列表根据部门的权限来 
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>
        public static DataTable P_Base_GetDepartmentTree_DRights(DbHelper dbHelper, IHashObject queryParams)
        {
            // Same three parameters as the plain department tree; only the procedure differs.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetDepartmentTree_DRights");
        }


        /// <summary>
        /// 部门列表查询
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>  
        public static DataTable P_BS_Base_GetDepartmentList(DbHelper dbHelper, IHashObject queryParams)
        {
            // The filter text is bound as @custom1. IsMatch defaults to 0 when the key is absent.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue <int >("IsMatch",0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetDepartmentList");
        }

        /// <summary>
        /// 部门列表查询（部门权限版）
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>  
        public static DataTable P_BS_Base_GetDepartmentList_DRights(DbHelper dbHelper, IHashObject queryParams)
        {
            // Same bindings as the plain department list, sent to the rights-specific procedure.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetDepartmentList_DRights");
        }


        /// <summary>
        /// 车间树型列表
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>
        public static DataTable P_Base_GetWorkShopTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // Same parameter set as the department tree, sent to the workshop procedure.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeDel", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetWorkShopTree");
        }

        /// <summary>
        /// 车间列表查询
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>  
        public static DataTable P_BS_Base_GetWorkShopList(DbHelper dbHelper, IHashObject queryParams)
        {
            // Same filter, operator and IsMatch bindings as the department list.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetWorkShopList");
        }

        /// <summary>
        /// 品牌分类树型列表
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>
        public static DataTable P_Base_GetBrandTypeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // Unlike the department and workshop trees, no IncludeDel parameter is bound here.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetBrandTypeTree");
        }


        /// <summary>
        /// 品牌分类列表查询
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>  
        public static DataTable P_Base_GetBrandTypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            // The parent is fixed to this string for every call and is not read from queryParams.
            // Only the filter and IsMatch vary.
            dbHelper.AddParameter("@szparid", "00000");
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetBrandTypeList");
        }
        #endregion

        /// <summary>
        /// 验证当前字段是否可以设置属性和帮助
        /// </summary>
        /// <param name="szAtypeId" type="string">要设置的模块ID</param>
        /// <param name="szPropertyId" type="string">要设置的字段ID</param>
        public static bool P_CW_CheckSetAtype(string szAtypeId, string szPropertyId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Both ids are passed positionally. A return of 0 means the field may be set; any
                // other value yields false.
                int result = dbHelper.ExecuteReturnValueProcedure("P_CW_CheckSetAtype", szAtypeId, szPropertyId);
                return result == 0 ? true : false;
            }
        }


    }
}
