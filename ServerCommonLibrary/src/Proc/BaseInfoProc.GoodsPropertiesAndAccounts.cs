/*
 * Runs stored procedures for base-data upkeep: goods properties, abstracts and user-defined items,
 * account settings, foreign currencies and their rates, voucher-type and type trees, and goods
 * code trees. Most methods open their own DbHelper in a using block, add named parameters or pass
 * a raw argument array, and run one procedure. Methods that take a DbHelper argument leave opening
 * and disposing it to the caller. Goods-property insert and update share one flow: they read
 * plug-in procedure names from T_Inf_PlugIn_BaseInfoSave and run the "before" plug-ins, the main
 * procedure and the "after" plug-ins in one transaction. Negative procedure codes are handed to
 * CommonFunc.CheckError with Chinese messages, and InAndUpGPError holds the codes the two
 * goods-property methods share.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace ServerCommonLibrary.Proc
{
    public partial class BaseInfoProc
    {
        /// <summary>
        /// 商品属性新增存储过程
        /// </summary>
        public static IHashObject P_Bas_InsertGP(object[] param)
        {
            // Starts as null and is replaced by each call's output parameters. The caller gets the
            // last set: the main procedure's if it ran, since the after-plug-ins write to a
            // separate object.
            IHashObject returnObj = null;
            // Return code of the main insert procedure. It stays 0 only if that procedure never
            // runs, which here happens only when a plug-in throws first.
            int result = 0;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int returnValue = 0;
                IList<string> isBeforeList = new List<string>();
                IList<string> isAfterList = new List<string>();
                // Plug-in procedures are registered per base-info kind. Only rows for
                // 't_GoodsProp' apply, and the query runs before the transaction opens.
                string SQl = @"Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 't_GoodsProp'";
                DataTable dt = dbHelper.ExecuteSQL(SQl);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Rows with IsBefore equal to 1 run ahead of the insert. Any other value puts
                    // the procedure after the insert. Rows keep the order the query returned.
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        isBeforeList.Add(dt.Rows[i]["procname"].ToString());
                    else
                        isAfterList.Add(dt.Rows[i]["procname"].ToString());
                }
                // Every plug-in and the main insert share this transaction, so a failure at any
                // stage undoes the earlier stages.
                dbHelper.BeginTransaction();
                foreach (string item in isBeforeList)
                {
                    string proStr = item;
                    returnObj = new HashObject();
                    // The helper's command is reused for every call. Clearing stops the previous
                    // procedure's parameters from being sent to the next one.
                    dbHelper.Command.Parameters.Clear();
                    // The plug-in contract is @nIsModify 0 for an insert and 1 for an update.
                    // @TypeId is empty here because the new record has no ID until the main
                    // procedure returns one.
                    dbHelper.AddParameter("@nIsModify", 0);
                    // Same fixed "00000" value that P_BS_Xiwa_GetVchTypeTree substitutes for an
                    // empty parID.
                    dbHelper.AddParameter("@ParId", "00000");
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    // Input-output parameter. Its returned text becomes the exception message when
                    // the plug-in reports failure.
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proStr, out returnObj);
                    // A negative return from any before-plug-in rolls everything back and throws
                    // with the plug-in's own message. The remaining plug-ins and the insert are
                    // skipped.
                    if (returnValue < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(returnObj.GetValue<string>("@ErrMsg", ""));
                    }
                }
                // Removes the last plug-in's parameters so only the insert's eleven inputs and its
                // output are sent.
                dbHelper.Command.Parameters.Clear();
                // The param array is read by position, so callers must supply at least 11 elements
                // in this exact order, from type ID at index 0 to the deleted flag at index 10.
                dbHelper.AddParameter("@Typeid", param[0]);
                dbHelper.AddParameter("@FullName", param[1]);
                dbHelper.AddParameter("@UserCode", param[2]);
                dbHelper.AddParameter("@Comment", param[3]);
                dbHelper.AddParameter("@NamePy", param[4]);
                dbHelper.AddParameter("@PAtypeId", param[5]);
                dbHelper.AddParameter("@IAtypeId", param[6]);
                dbHelper.AddParameter("@OAtypeId", param[7]);
                dbHelper.AddParameter("@CAtypeId", param[8]);
                dbHelper.AddParameter("@WATYPEID", param[9]);
                dbHelper.AddParameter("@deleted", param[10]);

                // Output parameter that receives the ID of the newly created record. The
                // after-plug-ins read it to learn which record was inserted.
                dbHelper.AddInputOutputParameter("@NewTypeID", "");
                result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_InsertGP", out returnObj);

                // Zero or a positive code counts as success. The after-plug-ins run and the
                // transaction commits only on that branch.
                if (result >= 0)
                {
                    foreach (string item in isAfterList)
                    {
                        string proStr = item;
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 0);
                        dbHelper.AddParameter("@ParId", "00000");
                        // After-plug-ins receive the real new ID taken from the insert's outputs.
                        // This differs from the before-plug-ins, which got an empty TypeId.
                        dbHelper.AddParameter("@TypeId", returnObj.GetValue<string>("@NewTypeID", ""));
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        // Separate object so the after-plug-ins' outputs do not overwrite the
                        // insert's outputs held in returnObj.
                        IHashObject obj = new HashObject();
                        returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proStr, out obj);
                        if (returnValue < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(obj.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);
                }
                else
                {
                    // A negative insert code only rolls back here. The code is turned into an
                    // error message after the helper is disposed.
                    CommonFunc.RollbackTransaction(dbHelper);
                }
            }
            // -9 is specific to insert, with a "full name duplicates another record" message. The
            // other negative codes go through InAndUpGPError. Example: result -4 passes this check
            // and reaches the "same record already exists" message in InAndUpGPError.
            CommonFunc.CheckError(result == -9, "全名与其它记录相同,不能增加。");
            InAndUpGPError(result);
            // Adds the procedure's return code to the output-parameter object, so the caller
            // receives both the new ID and the code.
            returnObj["result"] = result;
            return returnObj;
        }

        /// <summary>
        /// 商品属性修改存储过程
        /// </summary>
        public static void P_Bas_UpdateGP(object[] param)
        {
            // Same flow as P_Bas_InsertGP but for an existing record. Nothing is returned, so
            // success is signalled only by the absence of an error.
            int result = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int returnValue = 0;
                IList<string> isBeforeList = new List<string>();
                IList<string> isAfterList = new List<string>();
                // Reads the same plug-in registry as insert. The same procedures are called with
                // @nIsModify 1.
                string SQl = @"Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 't_GoodsProp'";
                DataTable dt = dbHelper.ExecuteSQL(SQl);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(dt.Rows[i]["isbefore"]) == 1)
                        isBeforeList.Add(dt.Rows[i]["procname"].ToString());
                    else
                        isAfterList.Add(dt.Rows[i]["procname"].ToString());
                }
                dbHelper.BeginTransaction();
                foreach (string item in isBeforeList)
                {
                    string proStr = item;
                    IHashObject obj = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    // Update mode. Unlike insert, the record already exists, so both before- and
                    // after-plug-ins get the real ID from param[0] and ParId is left empty.
                    dbHelper.AddParameter("@nIsModify", 1);
                    dbHelper.AddParameter("@ParId", "");
                    dbHelper.AddParameter("@TypeId", param[0]);
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    // A negative return from any before-plug-in rolls back and throws with the
                    // plug-in's @ErrMsg.
                    returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proStr, out obj);
                    if (returnValue < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(obj.GetValue<string>("@ErrMsg", ""));
                    }
                }


                // The whole param array is passed to the update procedure positionally instead of
                // as named parameters. Its element order must match the procedure's parameter
                // list.
                result = dbHelper.ExecuteReturnValueProcedure("P_BAS_updateGP", param);
                // Zero or a positive code commits after the after-plug-ins succeed. A negative
                // code rolls back and is reported below.
                if (result >= 0)
                {

                    foreach (string item in isAfterList)
                    {
                        string proStr = item;
                        IHashObject obj = new HashObject();
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 1);
                        dbHelper.AddParameter("@ParId", "");
                        dbHelper.AddParameter("@TypeId", param[0]);
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        returnValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proStr, out obj);
                        if (returnValue < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(obj.GetValue<string>("@ErrMsg", ""));
                        }
                    }
                    CommonFunc.CommitTransaction(dbHelper);
                }
                else
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                }
            }
            // Same -9 duplicate-full-name rule as insert, with the message for modify. The
            // remaining codes share InAndUpGPError.
            CommonFunc.CheckError(result == -9, "全名与其它记录相同,不能修改。");
            InAndUpGPError(result);
        }

        /// <summary>
        /// 处理供应商和商品属性新增与修改，提取公共部分
        /// </summary>
        /// <param name="result">存储过程返回结果</param>
        private static void InAndUpGPError(int result)
        {
            CommonFunc.CheckError(result == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(result == -2, "此记录还有库存数量。");
            CommonFunc.CheckError(result == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(result == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(result == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(result == -8, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(result == -10, "该存货核算方法已有业务数据,不能修改。");
            CommonFunc.CheckError(result == -11, "存货对应科目已经作为收付款账户使用,请选择其他会计科目。");
            CommonFunc.CheckError(result == -12, "收入对应科目已经作为收付款账户使用,请选择其他会计科目。");
            CommonFunc.CheckError(result == -13, "支出对应科目已经作为收付款账户使用,请选择其他会计科目。");
            CommonFunc.CheckError(result == -14, "存货对应科目已经被选为业务类型的科目使用,请选择其他会计科目。");
            CommonFunc.CheckError(result == -15, "存货对应科目不能选择应收、应付、预收、预付,请选择其他会计科目。");
            CommonFunc.CheckError(result == -16, "收入对应科目不能选择应收、应付、预收、预付,请选择其他会计科目。");
            CommonFunc.CheckError(result == -17, "支出对应科目不能选择应收、应付、预收、预付,请选择其他会计科目。");
        }

        /// <summary> 获取摘要
        /// </summary>
        /// <param name="param">数据</param>
        public static DataTable P_BS_CW_GetAbstract(IHashObject param)
        {
            // The helper is created and disposed inside the call. The DataTable produced by the
            // procedure is returned to the caller.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {                
                // Maps hash keys TypeId, ParTypeId, Abstract and cMode to the procedure's
                // parameters. Note that cMode feeds @cModal.
                dbHelper.AddParameter("@lId", param.GetValue<string>("TypeId"));
                dbHelper.AddParameter("@lParId", param.GetValue<string>("ParTypeId"));
                dbHelper.AddParameter("@szAbstract", param.GetValue<string>("Abstract"));
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cMode"));

                return dbHelper.ExecuteProcedure("P_CW_GetAbstract");
            }
        }


        /// <summary>
        /// 获取用户定义
        /// </summary>
        /// <param name="param">数据</param>
        public static DataTable P_BS_CW_GetUserDefined(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same pattern as the abstract lookup, but the key names are lower-case id, parId
                // and userDefined.
                dbHelper.AddParameter("@lId", param.GetValue<string>("id"));
                dbHelper.AddParameter("@lParId", param.GetValue<string>("parId"));
                dbHelper.AddParameter("@szUserDefined", param.GetValue<string>("userDefined"));
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cMode"));

                return dbHelper.ExecuteProcedure("P_CW_GetUserDefined");
            }
        }

        /// <summary>
        /// 删除用户定义
        /// </summary>
        /// <param name="param">数据</param>
        public static int P_CW_DelUserDefinedItem(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@lId", param.GetValue<string>("id"));
                dbHelper.AddParameter("@lParId", param.GetValue<string>("parId"));
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cMode"));

                // Only the return value is used. Any negative value becomes a generic "update
                // error, try later" message, and non-negative values are returned unchanged.
                int result = dbHelper.ExecuteReturnValueProcedure("P_CW_DelUserDefinedItem");

                CommonFunc.CheckError(result < 0, "更新数据出现错误，请稍后再试。");
                return result;
            }
        }


        /// <summary>
        /// 增加摘要项
        /// </summary>
        /// <param name="param">数据</param>
        public static int P_CW_AddAbstractItem(params object[] param)
        {
            int result = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {                
                // Arguments go to the procedure positionally. The return code is checked after the
                // helper has been disposed.
                result = dbHelper.ExecuteReturnValueProcedure("P_CW_AddAbstractItem", param);
            }
            // Codes -1, -2, -3, -8 and -9 each map to a message. Other codes, including other
            // negatives, are returned to the caller unchecked.
            CommonFunc.CheckError(result == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(result == -2, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(result == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(result == -8, "此记录已经过账，不能再分类。");
            CommonFunc.CheckError(result == -9, "此记录的编号与其它记录相同，请检查。");
            return result;
        }

        /// <summary>
        /// 删除摘要项
        /// </summary>
        /// <param name="param">数据</param>
        public static int P_CW_DelAbstractItem(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The raw return code is returned unchecked, so the caller must interpret negative
                // values.
                return dbHelper.ExecuteReturnValueProcedure("P_CW_DelAbstractItem", param);
            }
        }

        /// <summary>月份调整
        /// 根据会计年度获取自定义会计周期
        /// </summary>
        /// <param name="param">
        /// lYear [INT] 年度
        /// </param>
        public static DataTable P_BS_Gbl_CustomMonth(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Per the doc comment, param carries the fiscal year as its only positional
                // argument.
                return dbHelper.ExecuteProcedure("P_GBL_CustomMonth", param);
            }
        }

        /// <summary>账户设置
        /// 根据账户ID查询账户信息
        /// </summary>
        /// <param name="procParam">
        /// szAtypeId [varchar(20)]
        /// </param>
        public static DataRow P_Bas_GetAtypeOneInfo(object[] procParam)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the first row when the procedure yields any rows, otherwise null.
                // Callers must handle null when the account ID is unknown.
                DataTable err = dbHelper.ExecuteProcedure("P_BAS_GetAtypeOneInfo", procParam);
                if (err.Rows.Count > 0)
                {
                    return err.Rows[0];
                }

                return null;
            }
        }

        /// <summary>账户设置
        /// 获取设置账户栏目列表
        /// </summary>
        public static DataTable P_CW_GetAtypeList()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The current user's ID is the only argument, so the column list returned is per
                // operator.
                return dbHelper.ExecuteProcedure("P_BS_CW_GetAtypeList", CurrentUser.GetCurrentUserId());
            }
        }

        /// <summary>设定账户
        /// 获取设置账户类型列表
        /// </summary>
        public static DataTable P_CW_GetSetAtypeType()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_CW_GetSetAtypeType");
            }
        }

        /// <summary>账户设置
        /// 根据账户类型设置账户类型树型列表
        /// </summary>
        /// <param name="param">
        /// parId [VARCHAR] 父亲id
        /// iModal [varchar] 模式 不传递
        /// custome2 [int] 临时账户 0或1
        /// </param>
        public static DataTable P_Xiwa_GetJTypeTree(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_XIWA_GetJTypeTree", param);
            }
        }

        /// <summary>账户设置
        /// 重置账户列表
        /// </summary>
        public static void P_CW_SetAtypeListClear()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Runs for its side effect only. No return code or result set is examined.
                dbHelper.ExecuteNonQueryProcedure("P_CW_SetAtypeListClear");
            }
        }

        /// <summary>设定账户
        /// 账户设置
        /// </summary>
        /// <param name="atypeId">账户编号</param>
        /// <param name="propertyId">属性ID</param>
        public static int P_CW_UpSetAtypeList(string atypeId, string propertyId)
        {
            int err = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The raw return code from the update is passed back to the caller without any
                // check.
                err = dbHelper.ExecuteReturnValueProcedure("P_CW_UpSetAtypeList", atypeId, propertyId);
            }
            return err;
        }

        /// <summary>账户设置
        /// 设置账户列表
        /// </summary>
        /// <param name="propertyId">属性ID</param>
        public static DataTable P_CW_GetSetAtypeList(string propertyId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Arguments are positional: the property ID first, then the current user's ID.
                return dbHelper.ExecuteProcedure("P_CW_GetSetAtypeList", propertyId, CurrentUser.GetCurrentUserId());
            }
        }

        /// <summary>
        /// 往来分类
        /// </summary>
        public static DataTable P_BS_Xiwa_GetWjgl(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("cMode", queryParams["BaseMode"]);
            dbHelper.AddParameter("@szPTypeID", queryParams["ParTypeId"]);
            dbHelper.AddParameter("@dPrePrice1", 0);
            dbHelper.AddParameter("@dPrePrice2", 0);
            dbHelper.AddParameter("@dPrePrice3", 0);
            dbHelper.AddParameter("@dPrePrice4", 0);
            dbHelper.AddParameter("@dPrePrice5", 0);
            dbHelper.AddParameter("@dPrePrice6", 0);
            dbHelper.AddParameter("@dMinSalePrice", 0);
            return dbHelper.ExecuteProcedure("P_XIWA_GetWJGL");
        }

        /// <summary>更新往来
        /// 更新往来
        /// </summary>
        public static void UpdataSalePrice(object[] param)
        {
            int err = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // -1 gets a specific "goods deleted or reclassified" message. Because that check
                // comes first, -1 never reaches the generic "< 0" message below, which covers
                // every other negative code.
                err = dbHelper.ExecuteReturnValueProcedure("P_XIWA_GetWJGL", param);
            }
            CommonFunc.CheckError(err == -1, "所选存货已经被删除或分类，请重新选择存货。");
            CommonFunc.CheckError(err < 0, "数据更新失败，请稍后重试。");
        }

        /// <summary>
        /// 销售价管理 销售价格自动调价
        /// </summary>
        public static void P_Jxc_AutoPrice(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // No return code is read, so this method gives no success indication of its own.
                dbHelper.ExecuteNonQueryProcedure("P_JXC_AutoPrice", param);
            }
        }

        /// <summary>
        /// 企业科目类别栏目树型列表
        /// </summary>
        public static DataTable P_BS_Xiwa_GetVchTypeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // An empty parID is replaced by "00000" in the caller's own queryParams object, so the
            // caller sees the changed value afterwards.
            if (queryParams["parID"].ToString() == "")
                queryParams["parID"] = "00000";
            // Flag from CommonFunc.IsCMSQ, passed alongside the caller-supplied filters and the
            // current operator ID.
            dbHelper.AddParameter("@isCMSQ", CommonFunc.IsCMSQ());
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@Custome2", queryParams.GetValue<int>("Custome2"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@CustomCode", queryParams.GetValue <string>("CustomCode"));
            return dbHelper.ExecuteProcedure("P_XIWA_GetVchTypeTree");
        }
         

        /// <summary>
        /// 企业科目栏目列表
        /// </summary>
        public static DataTable P_BS_Xiwa_GetVchTypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@isCMSQ", CommonFunc.IsCMSQ());
            // filterStr is converted with ToString, so the key must be present in queryParams.
            // IsMatch defaults to 0 when absent.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@custom2", queryParams.GetValue<int>("Custome2"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@CustomCode", queryParams.GetValue<string>("CustomCode"));
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetVchTypeList");
        }

        /// <summary>
        /// 关联检查
        /// </summary>
        public static bool P_BS_Bas_BaseInfoUsed(params object[] param)
        {
            // Checks whether a base-info record of the given table is referenced elsewhere.
            // param[0] is the type ID and param[1] the table name.
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                IHashObject obj = new HashObject();
                dbhelper.AddParameter("@Prm_TypeId", param[0]);
                dbhelper.AddParameter("@Prm_TableName", param[1]);
                dbhelper.AddInputOutputParameter("@Prm_Used", 0);
                dbhelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                int dt = dbhelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_BaseInfoUsed", out obj);
                // @Prm_Used values -5, -50 and -51 all produce "<procedure message>, cannot
                // classify", filling the {0} slot with @prm_ErrorMsg. Other values pass through.
                CommonFunc.CheckError(AppUtils.ToInt32(obj["@Prm_Used"].ToString()) == -5, "{0}，不能分类。", obj["@prm_ErrorMsg"]);
                CommonFunc.CheckError(AppUtils.ToInt32(obj["@Prm_Used"].ToString()) == -50, "{0}，不能分类。", obj["@prm_ErrorMsg"]);
                CommonFunc.CheckError(AppUtils.ToInt32(obj["@Prm_Used"].ToString()) == -51, "{0}，不能分类。", obj["@prm_ErrorMsg"]);
                // True only when the procedure's return value is positive. Zero or negative
                // returns false even if no check above matched.
                return dt > 0;
            }
        }

        /// <summary>
        /// 获取类型树
        /// </summary>
        public static DataTable P_Base_GetJTypeTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // Works on the caller's helper, sending only parent ID and operator. This differs from
            // P_Xiwa_GetJTypeTree, which passes a positional array to the same procedure.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetJTypeTree");
        }

        public static DataTable P_Base_GetJTypeList(DbHelper dbHelper, IHashObject queryParams)
        {
            // Like P_BS_Xiwa_GetVchTypeList without the CMSQ flag, custom2 and CustomCode. IsMatch
            // again defaults to 0.
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetJTypeList");
        }

        /// <summary>
        /// 检查账户
        /// </summary>
        public static DataTable P_BS_BAS_CheckAtype(string atypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Single named parameter. The procedure's result set is returned as-is for the
                // caller to inspect.
                dbHelper.AddParameter("@prm_atypeid", atypeid);
                return dbHelper.ExecuteProcedure("P_BS_BAS_CheckAtype");
            }
        }

        /// <summary>
        /// 外币
        /// </summary>
        public static DataTable P_CW_OperatForeignCurrency(object[] param)
        {
            // Starts as an empty table, but the assignment below always replaces it unless the
            // procedure call throws.
            DataTable err = new DataTable();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject obj = new HashObject();
                // Positional mapping, so param needs at least six elements: mode, currency ID,
                // name, flag, max error, show-standard.
                dbHelper.AddParameter("@prm_Mode", param[0]);
                dbHelper.AddParameter("@prm_ForeignId", param[1]);
                dbHelper.AddParameter("@prm_Name", param[2]);
                dbHelper.AddParameter("@prm_Flat", param[3]);
                dbHelper.AddParameter("@prm_MaxError", param[4]);
                dbHelper.AddParameter("@ShowStandard", param[5]);
                // Output code and message written by the procedure. A negative @prm_AppCode is
                // reported with the procedure's own @prm_ErrorMsg text.
                dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                // Returns the procedure's result set and fills obj with the output parameters in
                // one call.
                err = dbHelper.ExecuteProcedureAndOutputParameter("P_CW_OperatWaiBi", out obj);

                CommonFunc.CheckError(obj.GetValue<int>("@prm_AppCode") < 0, obj.GetValue<string>("@prm_ErrorMsg"));
            }

            return err;
        }


        /// <summary>
        /// 外币
        /// </summary>
        public static DataTable P_CW_OperatWaiBiRateRead(object[] param)
        {
            DataTable err = new DataTable();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject obj = new HashObject();
                // Rate variant. It needs seven elements: mode, type ID, currency ID, year, period,
                // rate and adjustment rate.
                dbHelper.AddParameter("@prm_Mode", param[0]);
                dbHelper.AddParameter("@prm_TypeID", param[1]);
                dbHelper.AddParameter("@prm_ForeignId", param[2]);
                dbHelper.AddParameter("@prm_year", param[3]);
                dbHelper.AddParameter("@prm_Period", param[4]);
                dbHelper.AddParameter("@prm_Rate", param[5]);
                dbHelper.AddParameter("@prm_tzRate", param[6]);
                dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                // The same procedure P_CW_OperatWaiBiRate is used here for reading, inserting and
                // updating. The caller's @prm_Mode value selects the operation.
                err = dbHelper.ExecuteProcedureAndOutputParameter("P_CW_OperatWaiBiRate", out obj);

                CommonFunc.CheckError(obj.GetValue<int>("@prm_AppCode") < 0, obj.GetValue<string>("@prm_ErrorMsg"));
            }

            return err;
        }

        /// <summary>
        /// 外币
        /// </summary>
        public static bool P_CW_OperatWaiBiRateInsert(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Arguments are sent positionally with no output parameters, so @prm_AppCode is
                // never checked here. Only the return value decides the boolean.
                return dbHelper.ExecuteReturnValueProcedure("P_CW_OperatWaiBiRate", param) >= 0;//结果大于等于0代表成功
            }
        }

        /// <summary>
        /// 外币
        /// </summary>
        public static bool P_CW_OperatWaiBiRate(object[] param)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int err = 0;
                IHashObject obj = new HashObject();
                dbHelper.AddParameter("@prm_Mode", param[0]);
                dbHelper.AddParameter("@prm_TypeID", param[1]);
                dbHelper.AddParameter("@prm_ForeignId", param[2]);
                dbHelper.AddParameter("@prm_year", param[3]);
                dbHelper.AddParameter("@prm_Period", param[4]);
                dbHelper.AddParameter("@prm_Rate", param[5]);
                dbHelper.AddParameter("@prm_tzRate", param[6]);
                dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                // Here the return value is used instead of a result set. Both it and the output
                // code matter.
                err = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_OperatWaiBiRate", out obj);

                // A negative @prm_AppCode is reported first. Otherwise the method returns true
                // when the procedure's return value is zero or above.
                CommonFunc.CheckError(obj.GetValue<int>("@prm_AppCode") < 0, obj.GetValue<string>("@prm_ErrorMsg"));
                return err >= 0;
            }
        }

        /// <summary>
        /// 外币
        /// </summary>
        public static bool P_CW_OperatWaiBi(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int err = 0;
                IHashObject obj = new HashObject();
                dbHelper.AddParameter("@prm_Mode", param[0]);
                dbHelper.AddParameter("@prm_ForeignId", param[1]);
                dbHelper.AddParameter("@prm_Name", param[2]);
                dbHelper.AddParameter("@prm_Flat", param[3]);
                dbHelper.AddParameter("@prm_MaxError", param[4]);
                dbHelper.AddParameter("@ShowStandard", param[5]);
                dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                // Same parameters as P_CW_OperatForeignCurrency, but it returns a success flag
                // instead of the result table.
                err = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_OperatWaiBi", out obj);

                // Output code is checked first, then a non-negative return value yields true.
                CommonFunc.CheckError(obj.GetValue<int>("@prm_AppCode") < 0, obj.GetValue<string>("@prm_ErrorMsg"));
                return err >= 0;
            }
        }

        /// <summary>
        /// 新增用户定义
        /// </summary>
        public static int P_CW_AddUserDefinedItem(HashObject param)
        {
            int result = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Keys differ from the lookup methods: sparid, userdefined and cmodal. namepy and
                // usercode default to an empty string when missing.
                dbHelper.AddParameter("@lID", param.GetValue<string>("id"));
                dbHelper.AddParameter("@lParID", param.GetValue<string>("sparid"));
                dbHelper.AddParameter("@szUserDefined", param.GetValue<string>("userdefined"));
                dbHelper.AddParameter("@szNamePy", param.GetValue<string>("namepy", ""));
                dbHelper.AddParameter("@szUsercode", param.GetValue<string>("usercode", ""));
                dbHelper.AddParameter("@cModal", param.GetValue<string>("cmodal"));

                result = dbHelper.ExecuteReturnValueProcedure("P_CW_AddUserDefinedItem");

                // Any negative return becomes the generic update-error message. Otherwise the code
                // is returned.
                CommonFunc.CheckError(result < 0, "更新数据出现错误，请稍后再试。");
            }
            return result;
        }

        #region 库存商品编码树形结构
        /// <summary>
        /// 商品编码树Tree
        /// </summary>
        /// <param name="dbHelper">数据库处理类</param>
        /// <param name="param">筛选条件</param>
        /// <returns>商品编码树Tree和List两个表信息</returns>
        public static DataTable[] P_XIWA_GetFactGoodsTree(DbHelper dbHelper, IHashObject param)
        {
            // Fills the caller's helper with filter values. The procedure returns several tables,
            // the doc comment says tree and list.
            dbHelper.AddParameter("@szparid", param.GetValue<string>("parID"));
            dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@szktypeid", param.GetValue<string>("ktypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@bHaveQty", param.GetValue<bool>("showQty"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            // IsManageRights defaults to false when absent. When true, the _Prights procedure
            // variant is called with the same parameters.
            var IsManageRights = param.GetValue<bool>("IsManageRights", false);
            if (IsManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetFactGoodsTree_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetFactGoodsTree");
        }

        /// <summary>
        /// 委托代销商品编码树Tree
        /// </summary>
        /// <param name="dbHelper">数据库处理类</param>
        /// <param name="param">筛选条件</param>
        /// <returns>委托代销商品编码树Tree和List两个表信息</returns>
        public static DataTable[] P_XIWA_GetScGoodsTree(DbHelper dbHelper, IHashObject param)
        {
            // Same shape as the stock goods tree, but the ktypeID key is sent as @szwtypeid for
            // the consignment procedure.
            dbHelper.AddParameter("@szparid", param.GetValue<string>("parID"));
            dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@szwtypeid", param.GetValue<string>("ktypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@bHaveQty", param.GetValue<bool>("showQty"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            // Missing IsManageRights means false, which selects the procedure without the _Prights
            // suffix.
            var IsManageRights = param.GetValue<bool>("IsManageRights", false);
            if (IsManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetScGoodsTree_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetScGoodsTree");
        }
        #endregion 库存商品编码树形结构
    }
}
