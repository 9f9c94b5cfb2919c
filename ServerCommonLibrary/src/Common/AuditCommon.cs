/*
 * Runs the multi-level approval workflow for a business document, identified by a voucher type and
 * voucher code, mostly by calling stored procedures and querying audit tables through a DbHelper.
 * Each static helper binds its parameters and then runs one procedure or query. AuditCheck,
 * UnAuditCheck and ReAuditCheck use the document, operator and opinion given to the constructor
 * and chain those helpers to decide whether the operator may approve, revoke or reject, returning
 * an AuditRetData. When a bill has no per-bill process row yet, AuditCheck first builds the
 * per-level clone data through CheckAllCondition. The checks change the document only through
 * Audit, which runs the configured before-procedures, P_Jxc_Audit and the after-procedures inside
 * one transaction.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 单据审核
    /// </summary>
    public class AuditCommon
    {
        /// <summary>
        /// Helper set by the constructor and used by the three instance check methods; the static
        /// methods use the helper passed to them instead.
        /// </summary>
        private DbHelper dbHelper;

        /// <summary>
        /// 删除该单据本次审核级次的克隆数据
        /// </summary>
        public static void DeleteAuditClone(DbHelper dbHelper, int FVchtype, int FVchcode)
        {
            // CheckAllCondition calls this before it rebuilds clones, so clone data from an
            // earlier check of the same bill does not stay mixed with the new set.
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            dbHelper.ExecuteNonQueryProcedure("P_Audit_DelAuditClone");
        }

        /// <summary>
        /// 根据该单据本次审核所需的级次，制成克隆数据
        /// </summary>
        public static void CreateAuditClone(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal)
        {
            // CheckAllCondition passes -1 when [AuditNdx-E] has rows for the type; otherwise it
            // passes a level from 1 to MaxLeveal whose condition procedure returned 1.
            // CheckOperatorExists uses the same -1 to test for special auditors.
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            dbHelper.AddParameter("@nLeveal", leveal);
            dbHelper.ExecuteNonQueryProcedure("P_Audit_CreateAuditClone");
        }


        /// <summary>
        /// 获得执行条件检查的存储过程名
        /// </summary>
        public static string AuditProcName(DbHelper dbHelper, int FVchtype)
        {
            // Only rows with IsUse = 1 count, and if several match, the first row returned is
            // used.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillAuditCondition Where VchType = @VchType and IsUse = 1";
            dbHelper.AddParameter("@VchType", FVchtype);
            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, SQLText);
            if (row != null)
            {
                return row["procname"].ToString();
            }
            // An empty name means no condition procedure is configured for this voucher type.
            return "";
        }


        /// <summary>
        /// 执行审核条件检查
        /// </summary>
        public static bool CheckLevealCondition(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal, string AOperatorId)
        {
            string moduleSetFuncName = AuditProcName(dbHelper, FVchtype);
            // With no configured procedure every level counts as required, so CheckAllCondition
            // clones each level from 1 to MaxLeveal.
            if (string.IsNullOrEmpty(moduleSetFuncName))
            {
                return true;
            }
            else
            {
                dbHelper.AddParameter("@nVchType", FVchtype);
                dbHelper.AddParameter("@nVchcode", FVchcode);
                dbHelper.AddParameter("@nEtypeid", AOperatorId);
                dbHelper.AddParameter("@nLeveal", leveal);
                // The configured procedure decides through its return value: only exactly 1 marks
                // the level as needed, and any other value skips it.
                return dbHelper.ExecuteReturnValueProcedure(moduleSetFuncName) == 1;
            }
        }


        /// <summary>
        /// 检查单据是否有审核条件
        /// </summary>
        public static int CheckAllCondition(DbHelper dbHelper, int FVchtype, int FVchcode, string AOperatorId)
        {
            //检查单据是否设置为当前操作员不需要审核
            int MaxLeveal = 0;
            // Returns -1 when the type has no row with IsAudit > 0; otherwise SonLeveal from the
            // first row is the highest level to evaluate. int.Parse throws if that value is not
            // numeric.
            string SQLText = "Select SonLeveal From  AuditNdx  WHERE IsAudit > 0 and Vchtype = @Vchtype";
            dbHelper.AddParameter("@Vchtype", FVchtype);
            DataTable ds = dbHelper.ExecuteSQL(SQLText);
            if (ds.Rows.Count == 0)
            {
                return -1;
            }

            MaxLeveal = int.Parse(ds.Rows[0][0].ToString());

            //检查是否已制作克隆数据
            //如果是，先执行删除
            DeleteAuditClone(dbHelper, FVchtype, FVchcode);

            // Becomes 1 as soon as any clone is made; it stays 0 only when nothing was cloned,
            // which triggers the level-1 fallback below.
            int isCloned = 0;

            dbHelper.AddParameter("@Vchtype", FVchtype);
            // ds now holds the [AuditNdx-E] rows, and the check below tests this count, not the
            // AuditNdx one.
            ds = dbHelper.ExecuteSQL("select * from [AuditNdx-E] where Vchtype = @Vchtype");
            if (ds.Rows.Count > 0)
            {
                CreateAuditClone(dbHelper, FVchtype, FVchcode, -1);
                isCloned = 1;
            }

            // Example: SonLeveal 0 and no [AuditNdx-E] rows means there is nothing to audit, so -1
            // is returned. The clone delete above has already run, but the reset and message
            // procedures are skipped.
            if ((MaxLeveal == 0) && (ds.Rows.Count == 0))
            {
                return -1;
            }

            // Each level is tested on its own: with MaxLeveal 3 and conditions true for levels 1
            // and 3 only, clones are made for 1 and 3 and level 2 is left out.
            for (int leveal = 1; leveal <= MaxLeveal; leveal++)
            {
                bool needAudit = CheckLevealCondition(dbHelper, FVchtype, FVchcode, leveal, AOperatorId);
                if (needAudit)
                {
                    //条件返回True，表示需要审核，则制作克隆
                    CreateAuditClone(dbHelper, FVchtype, FVchcode, leveal);
                    isCloned = 1;
                }
            }

            // When neither [AuditNdx-E] nor any level condition produced a clone, an operator
            // clone is made for level 1 so the bill still has an approval step.
            if (isCloned != 1)
            {
                //如果条件返回都为False，则按特审一级执行克隆
                //对特审一级执行克隆
                SystemInfoProc.P_Audit_CreateAuditOperatorClone(dbHelper, FVchtype, FVchcode, 1);
                isCloned = 1;
            }

            //设置需要审核的最大级次
            SystemInfoProc.P_Audit_ResetAuditLeveal(dbHelper, FVchtype, FVchcode);

            //向OA系统添加单据审核信息，如果需要的话。
            SystemInfoProc.P_OA_AddAuditingMessage(dbHelper, FVchtype, FVchcode);

            // Every path that reaches here returns 1, because the fallback forces isCloned to 1;
            // AuditCheck reads the process row again only on a result of 1.
            return isCloned;
        }

        /// <summary>
        /// 获得指定单据的当前审核级别
        /// </summary>
        public static int GetBillAuidtLeveal(DbHelper dbHelper, int FVchtype, int FVchcode)
        {
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            // Returns the procedure's return value as the current level; AuditCheck, UnAuditCheck
            // and ReAuditCheck treat 0 as no level audited yet.
            return dbHelper.ExecuteReturnValueProcedure("P_Audit_GetBillAuidtLeveal");
        }


        /// <summary>
        /// 检查审核人是否在该单据级次的审核人集合中
        /// </summary>
        public static bool CheckOperatorExists(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal, string AOperatorId)
        {
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            dbHelper.AddParameter("@nEtypeId", AOperatorId);
            dbHelper.AddParameter("@nLeveal", leveal);
            // Only a return value of exactly 1 counts as membership; level -1 asks whether the
            // operator is a special auditor.
            return dbHelper.ExecuteReturnValueProcedure("P_Audit_CheckOperatorExists") == 1;
        }


        /// <summary>
        /// 获得指定单据下一个审核级次，如果已经完成，则返回-1
        /// </summary>
        public static int GetNextLeveal(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal)
        {
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            dbHelper.AddParameter("@nLeveal", leveal);
            // The check methods call this from level 0 to find the first level, or from a
            // completed level to move one step on.
            return dbHelper.ExecuteReturnValueProcedure("P_Audit_GetNextLeveal");
        }


        /// <summary>
        /// 检查该单据当前级别是否已经完成审核（有最少一个人审核即为完成审核）
        /// </summary>
        public static bool CheckLevealAudit(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal, string etypeid)
        {
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            dbHelper.AddParameter("@nEtypeId", etypeid);
            dbHelper.AddParameter("@nLeveal", leveal);
            // AuditCheck and ReAuditCheck call this with the fixed id "00000" to ask whether the
            // level is already satisfied, independent of the current operator.
            return dbHelper.ExecuteReturnValueProcedure("P_Audit_CheckLevealAudit") == 1;
        }


        /// <summary>
        /// 获得该单据级次下的审核类型
        /// </summary>
        public static int GetAuditType(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal)
        {
            dbHelper.AddParameter("@Vchtype", FVchtype);
            dbHelper.AddParameter("@Vchcode", FVchcode);
            dbHelper.AddParameter("@leveal", leveal);
            // Only the first matching row is read; a missing detail row gives 0, and AuditCheck
            // treats 0 as letting the last level finish without the completion check.
            DataTable ds = dbHelper.ExecuteSQL("select AuditType from BillAuditProcessDetail where Vchtype = @Vchtype and Vchcode = @Vchcode and leveal = @leveal");
            if (ds.Rows.Count == 0)
            {
                return 0;
            }
            else
            {
                return int.Parse(ds.Rows[0][0].ToString());
            }
        }


        /// <summary>
        /// 设置操作员的审核状态，已审核或未审核
        /// 成功返回True,失败返回False
        /// </summary>
        public static bool GetOperatorAudit(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal, int isAudit, string AOperatorId)
        {
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            dbHelper.AddParameter("@nEtypeId", AOperatorId);
            dbHelper.AddParameter("@nLeveal", leveal);
            dbHelper.AddParameter("@isAudit", isAudit);
            // Despite the name, this passes isAudit to the procedure; callers pass 0 and treat any
            // result other than 1 as the operator having already audited this level.
            return dbHelper.ExecuteReturnValueProcedure("P_Audit_GetOperatorAudit") == 1;
        }


        /// <summary>
        /// 获得单据生成的调整单个数
        /// </summary>
        public static int GetAutoBuildCount(DbHelper dbHelper, int FVchcode)
        {
            dbHelper.AddParameter("@Vchcode", FVchcode);
            // Counts only rows with VchType fixed at 57 and IsAutoBuild = 1; the check methods
            // call it only when the bill's own type is 57.
            return dbHelper.ExecuteIntSQL("select count(1) c FROM dbo.Dlyndx WHERE IsAutoBuild = 1 AND VchType = 57 AND Vchcode = @Vchcode");
        }



        /// <summary>
        /// 检查操作员是否已审核本单据本级次的审核
        /// </summary>
        public static bool CheckOperatorAudit(DbHelper dbHelper, int FVchtype, int FVchcode, int leveal, string AOperatorId)
        {
            dbHelper.AddParameter("@nVchType", FVchtype);
            dbHelper.AddParameter("@nVchcode", FVchcode);
            dbHelper.AddParameter("@nEtypeId", AOperatorId);
            dbHelper.AddParameter("@nLeveal", leveal);
            return dbHelper.ExecuteReturnValueProcedure("P_Audit_CheckOperatorAudit") == 1;
        }


        /// <summary>
        /// 执行单据审核，包括执行审核 (A) 、反审核 (U) 和驳回 (R)
        /// </summary>
        public static bool Audit(DbHelper dbHelper, int FVchtype, int FVchcode, string acMode, string aOpinion, string AOperatorId, ref string errMsg)
        {
            // Reset at the start so callers can tell a message reported by a procedure from an
            // empty one.
            errMsg = "";
            // The transaction opens before the plug-in lookup, so every procedure below either
            // commits together at the end or is rolled back as a whole.
            dbHelper.BeginTransaction();
            try
            {
                int retValue = 0;
                IHashObject ioParam;
                string procName;


                //写入前置处理SP
                IList<string> auditProcNameListBefore = new List<string>();

                //写入后置处理SP
                IList<string> auditProcNameListAfter = new List<string>();

                // IsBefore = 1 sends a procedure to the before list and any other value sends it
                // to the after list. Procedures run in the order the query returns them, since
                // there is no ORDER BY.
                string SQLText = "Select ProcName, IsBefore From T_Inf_PlugIn_BillAuditingProc Where Vchtype = @Vchtype";
                dbHelper.AddParameter("@Vchtype", FVchtype);
                DataTable ds = dbHelper.ExecuteSQL(SQLText);
                for (int i = 0; i < ds.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(ds.Rows[i]["isbefore"]) == 1)
                    {
                        auditProcNameListBefore.Add(ds.Rows[i]["procname"].ToString());
                    }
                    else
                    {
                        auditProcNameListAfter.Add(ds.Rows[i]["procname"].ToString());
                    }
                }

                //循环执行每个单据前置处理SP,如期初调整单审核前置SP :P_QC_AuditBefore
                foreach (string item in auditProcNameListBefore)
                {
                    procName = item;
                    ioParam = new HashObject();
                    // Clearing leaves only this call's parameters on the shared command, including
                    // removing the @Vchtype that was bound for the plug-in query.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@cMode", acMode);
                    dbHelper.AddParameter("@nVchType", FVchtype);
                    dbHelper.AddParameter("@nVchCode", FVchcode);
                    dbHelper.AddParameter("@OperateId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddParameter("@LogOnDate", CurrentUser.GetCurrentLogOnDate());
                    // @ErrMsg is input/output so the procedure can report a message, which is read
                    // back through ioParam.
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName, out ioParam);
                    // A negative return aborts the whole operation and rolls back; zero and
                    // positive values continue to the next procedure.
                    if (retValue < 0)
                    {
                        errMsg = ioParam.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return false;
                    }
                }

                // The core procedure receives the mode (A, U or R), the operator, today's date
                // formatted yyyy-MM-dd and the opinion.
                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@cMode", acMode);
                dbHelper.AddParameter("@nvchcode", FVchcode);
                dbHelper.AddParameter("@nVchtype", FVchtype);
                dbHelper.AddParameter("@szEtypeID", AOperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", aOpinion);
                retValue = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result rolls back and returns false with errMsg still empty, so
                // callers show their generic failure text.
                if (retValue < 0)
                {
                    dbHelper.RollbackTransaction();
                    return false;
                }

                //循环执行每个单据后置处理SP,如期初调整单审核后置SP :P_QC_AuditAfter
                foreach (string item in auditProcNameListAfter)
                {
                    procName = item;
                    ioParam = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@cMode", acMode);
                    dbHelper.AddParameter("@nVchType", FVchtype);
                    dbHelper.AddParameter("@nVchCode", FVchcode);
                    dbHelper.AddParameter("@OperateId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddParameter("@LogOnDate", CurrentUser.GetCurrentLogOnDate());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName, out ioParam);
                    if (retValue < 0)
                    {
                        errMsg = ioParam.GetValue<string>("@ErrMsg", "");
                        CommonFunc.RollbackTransaction(dbHelper);
                        return false;
                    }
                }
                // Commits only after all before-procedures, the core procedure and all
                // after-procedures returned non-negative values.
                dbHelper.CommitTransaction();
                return true;
            }
            catch (Exception e)
            {
                // Any exception, including one from a plug-in procedure, rolls back and passes the
                // exception message to the caller.
                errMsg = e.Message;
                CommonFunc.RollbackTransaction(dbHelper);
                return false;
            }
        }







        private int FVchtype = 0;
        private int FVchcode = 0;
        private string FAuditOpinion = "";
        private string FOperatorId = "";

        /// <summary>
        /// Stores the document identity, opinion and operator for the check methods; no transaction
        /// is opened here.
        /// </summary>
        public AuditCommon(DbHelper ADbHelper, int AVchtype, int AVchcode, string AAuditOpinion, string AOperatorId)
        {
            dbHelper = ADbHelper;
            FVchtype = AVchtype;
            FVchcode = AVchcode;
            FAuditOpinion = AAuditOpinion;
            FOperatorId = AOperatorId;
        }

        /// <summary>
        /// 检查单据能否审核
        /// </summary>
        public AuditRetData AuditCheck()
        {
            // retCode values set below: 0 audited, 1 returned without calling Audit (no process,
            // special auditor, or last level), -1 operator not allowed, -2 Audit failed, -3 bill
            // not in Draft 4.
            AuditRetData retData = new AuditRetData();

            int MaxLeveal = 0;
            //取得该单据最大审核级次
            string SQLText = "Select SonLeveal From  BillAuditProcessNdx WHERE Vchtype = @Vchtype and Vchcode = @Vchcode";
            dbHelper.AddParameter("@Vchtype", FVchtype);
            dbHelper.AddParameter("@Vchcode", FVchcode);
            DataTable ds = dbHelper.ExecuteSQL(SQLText);
            // With no BillAuditProcessNdx row, the per-bill process is built through
            // CheckAllCondition, and the row is read again only when that call returns 1.
            if (ds.Rows.Count == 0)
            {
                //检查每个审核级次单据的条件
                if (CheckAllCondition(dbHelper, FVchtype, FVchcode, FOperatorId) == 1)
                {
                    SQLText = "Select SonLeveal From  BillAuditProcessNdx WHERE Vchtype = @Vchtype and Vchcode = @Vchcode";
                    dbHelper.AddParameter("@Vchtype", FVchtype);
                    dbHelper.AddParameter("@Vchcode", FVchcode);
                    ds = dbHelper.ExecuteSQL(SQLText);
                    MaxLeveal = int.Parse(ds.Rows[0][0].ToString());
                }
                else
                {
                    retData.errMessage = "单据没有设置审核流程，不需要审核。";
                    retData.retCode = 1;
                    return retData;
                }
            }
            else
            {
                // The bill's highest level comes from the per-bill process row, not from the
                // type-level AuditNdx.
                MaxLeveal = int.Parse(ds.Rows[0][0].ToString());
            }

            int BillLeveal = 0;
            //检查单据是否已过账或未保存
            SQLText = string.Format("Select * From {0} Where Draft = 4 and Vchcode = @Vchcode", GlobalStaticParams.GetBillNdxName(FVchtype));
            // Only a bill whose index row has Draft = 4 can be audited; the index table name comes
            // from GlobalStaticParams for the voucher type.
            dbHelper.AddParameter("@Vchcode", FVchcode);
            ds = dbHelper.ExecuteSQL(SQLText);
            if (ds.Rows.Count == 0)
            {
                retData.errMessage = "单据不存在或者已经过账，不能审核。";
                retData.retCode = -3;
                return retData;
            }

            //判断当前操作员是否特审操作员
            BillLeveal = GetBillAuidtLeveal(dbHelper, FVchtype, FVchcode);
            // A special auditor (a member at level -1) stops the check here with retCode 1, before
            // any level checks.
            if (CheckOperatorExists(dbHelper, FVchtype, FVchcode, -1, FOperatorId))
            {
                retData.errMessage = "单据由特审人审核。";
                retData.retCode = 1;
                return retData;
            }

            // Level 0 means nothing has been audited yet, so the first level is looked up with
            // GetNextLeveal starting from 0.
            if (BillLeveal == 0)
            {
                BillLeveal = GetNextLeveal(dbHelper, FVchtype, FVchcode, BillLeveal);
            }

            //用00000操作员检查BillLeveal,如果为True，则执行下一级检查
            if (CheckLevealAudit(dbHelper, FVchtype, FVchcode, BillLeveal, "00000"))
            {
                // Only one step is taken: if level 1 is already satisfied, the check moves to 2,
                // but a satisfied level 2 is not skipped again here.
                BillLeveal = GetNextLeveal(dbHelper, FVchtype, FVchcode, BillLeveal);
            }

            //检查操作员是否该级次人员中
            if (!CheckOperatorExists(dbHelper, FVchtype, FVchcode, BillLeveal, FOperatorId))
            {
                retData.errMessage = "当前操作员不在该单据本审核级次的审核人中，不能审核。";
                retData.retCode = -1;
                return retData;
            }

            // The audit type is read for the level chosen above, after any advance.
            int AuditType = GetAuditType(dbHelper, FVchtype, FVchcode, BillLeveal);

            //设置操作员审核状态为未审核
            if (!GetOperatorAudit(dbHelper, FVchtype, FVchcode, BillLeveal, 0, FOperatorId))
            {
                retData.errMessage = "当前操作员已审核该单据，不能再次审核。";
                retData.retCode = -1;
                return retData;
            }

            //检查审核级是否最后一级,并且设置检查审核级次是否审核满足
            if ((BillLeveal == MaxLeveal) && ((AuditType == 0) || CheckLevealAudit(dbHelper, FVchtype, FVchcode, BillLeveal, FOperatorId)))
            {
                // On the last level, when AuditType is 0 or the level is satisfied, retCode 1 is
                // returned without calling Audit, and isAudit stays false.
                retData.retCode = 1;
                retData.errMessage = "审核的最后一级，审核后即过账。";
                return retData;
            }
            else
            {
                string errMsg = "";

                // Otherwise the bill is audited in mode A with the stored opinion.
                if (Audit(dbHelper, FVchtype, FVchcode, "A", FAuditOpinion, FOperatorId, ref errMsg))
                {
                    retData.errMessage = "单据审核成功。";
                    retData.retCode = 0;
                }
                else
                {
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        retData.errMessage = string.Format("单据审核失败（{0}）。", errMsg);
                    }
                    else
                    {
                        retData.errMessage = "单据审核失败。";
                    }
                    retData.retCode = -2;
                }

                // isAudit is set whether Audit succeeded or failed, so the caller can tell that an
                // audit attempt was made.
                retData.isAudit = true;
                return retData;
            }
        }



        /// <summary>
        /// 检查单据能否反审核
        /// </summary>
        public AuditRetData UnAuditCheck()
        {
            // retCode values: 0 revoked, 1 caller may proceed (the drafter of a level-0 Draft 2
            // bill, or any Draft 2 bill after a successful revoke), -1 refused, -2 Audit failed.
            AuditRetData retData = new AuditRetData();
            int BillLeveal = 0;

            //取得该单据状态
            int Draft = 0;
            string InputNo = "";
            // Accepts Draft 2 or 4; AuditLeveal is selected, but the level used comes from
            // GetBillAuidtLeveal below.
            string SQLText = string.Format("Select AuditLeveal,Draft,InputNo From {0}  Where Draft in(2,4) and Vchcode = @Vchcode", GlobalStaticParams.GetBillNdxName(FVchtype));
            dbHelper.AddParameter("@Vchcode", FVchcode);
            DataTable ds = dbHelper.ExecuteSQL(SQLText);
            if (ds.Rows.Count == 0)
            {
                retData.errMessage = "单据不存在，不能反审核，请重新刷新显示单据。";
                retData.retCode = -1;
                return retData;
            }

            BillLeveal = GetBillAuidtLeveal(dbHelper, FVchtype, FVchcode);
            Draft = int.Parse(ds.Rows[0]["Draft"].ToString());
            InputNo = ds.Rows[0]["InputNo"].ToString();
            //检查单据是否已过账或未保存
            if ((BillLeveal == 0) && (Draft == 4))
            {
                // Draft 4 with level 0 means no level has been audited, so there is nothing to
                // revoke.
                retData.errMessage = "单据没有被审核过，不能反审核。";
                retData.retCode = -1;
                return retData;
            }

            dbHelper.AddParameter("@Vchtype", FVchtype);
            // The type-level switch refuses the revoke both when AuditNdx has no row for the type
            // and when IsAudit is 0.
            ds = dbHelper.ExecuteSQL("Select IsAudit,Sonleveal From AuditNdx Where Vchtype = @Vchtype");
            if (ds.Rows.Count == 0)
            {
                retData.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能反审核。";
                retData.retCode = -1;
                return retData;
            }
            else
            {
                if (int.Parse(ds.Rows[0]["IsAudit"].ToString()) == 0)
                {
                    retData.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能反审核。";
                    retData.retCode = -1;
                    return retData;
                }
            }

            //期末调整库存生成的自动调价单不能反审核
            if (Draft == 2 && FVchtype == 57)
            {
                // Checked only for voucher type 57 in Draft 2; any auto-built row in Dlyndx blocks
                // the revoke.
                int count = GetAutoBuildCount(dbHelper, FVchcode);
                if (count > 0)
                {
                    retData.errMessage = "期末调整库存生成的调价单不能反审核。";
                    retData.retCode = -1;
                    return retData;
                }
            }

            //当前单据对方还没有审核，并且有单据需要驳回时，直接执行反审核
            //单据起草人反审核单据时，可以直接执行反审核，而不管单据审核到哪个级次
            if (Draft == 2 && BillLeveal == 0)
            {
                // A Draft 2 bill at level 0 can be revoked only by its drafter, an exact string
                // match of InputNo against the operator id; retCode 1 is returned without calling
                // Audit.
                if (InputNo == FOperatorId)
                {
                    retData.retCode = 1;
                    return retData;
                }
                else
                {
                    retData.errMessage = "当前操作员不能反审核，只有制单人才能反审核本单据。";
                    retData.retCode = -1;
                    return retData;
                }
            }

            //检查该操作员在当前的审核级次中，如果不（在当前级次人员集合中），返回提示不能反审核
            //如果（在当前审核级次人员集合中），则对该操作员做反审核
            if (!CheckOperatorExists(dbHelper, FVchtype, FVchcode, BillLeveal, FOperatorId))
            {
                retData.errMessage = "当前操作员不在该单据本审核级次的审核人中，不能反审核。";
                retData.retCode = -1;
                return retData;
            }
            else
            {
                // Membership in the level is not enough: the operator must also have an audit
                // record at this level to revoke it.
                if (!CheckOperatorAudit(dbHelper, FVchtype, FVchcode, BillLeveal, FOperatorId))
                {
                    retData.errMessage = "当前操作员在该单据当前级次没有审核，不能执行反审核操作。";
                    retData.retCode = -1;
                    return retData;
                }
                string errMsg = "";

                // Revokes in mode U with an empty opinion.
                if (Audit(dbHelper, FVchtype, FVchcode, "U", "", FOperatorId, ref errMsg))
                {
                    retData.errMessage = "单据反审核成功。";
                    retData.retCode = 0;
                }
                else
                {
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        retData.errMessage = string.Format("单据反审核失败（{0}）。", errMsg);
                    }
                    else
                    {
                        retData.errMessage = "单据反审核失败。";
                    }
                    retData.retCode = -2;
                }
            }
            //已经被审核过的单据,反审核成功后，检查该操作员是否为这个单据审核的最后级别的操作员，如果是，这提示操作员可以执行被审单据修改等操作
            if (Draft == 2 && retData.retCode != -2)
            {
                // For Draft 2, a successful revoke (retCode 0) is turned into 1; a failure keeps
                // -2, and refusals have already returned.
                retData.retCode = 1;
                return retData;
            }

            return retData;
        }

        /// <summary>
        /// 检查单据能否驳回
        /// </summary>
        public AuditRetData ReAuditCheck()
        {
            // retCode values: 0 rejected, 1 special auditor on a Draft 2 bill, -1 refused, -2
            // Audit failed; showInput and isAudit mark an attempted rejection.
            AuditRetData retData = new AuditRetData();
            int BillLeveal = 0;

            //取得该单据状态
            int Draft = 0;
            // Same Draft 2 or 4 filter as UnAuditCheck, but the drafter id is not read because
            // rejection never relies on it.
            string SQLText = string.Format("Select AuditLeveal,Draft From {0}  Where Draft in(2,4) and Vchcode = @Vchcode", GlobalStaticParams.GetBillNdxName(FVchtype));
            dbHelper.AddParameter("@Vchcode", FVchcode);
            DataTable ds = dbHelper.ExecuteSQL(SQLText);
            if (ds.Rows.Count == 0)
            {
                retData.errMessage = "单据不存在，不能驳回，请重新刷新显示单据。";
                retData.retCode = -1;
                return retData;
            }


            // The current level comes from the procedure, not from the AuditLeveal column.
            BillLeveal = GetBillAuidtLeveal(dbHelper, FVchtype, FVchcode);
            Draft = int.Parse(ds.Rows[0]["Draft"].ToString());




            dbHelper.AddParameter("@Vchtype", FVchtype);
            ds = dbHelper.ExecuteSQL("Select IsAudit,Sonleveal From AuditNdx Where Vchtype = @Vchtype");
            if (ds.Rows.Count == 0)
            {
                retData.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能驳回。";
                retData.retCode = -1;
                return retData;
            }
            else
            {
                if (int.Parse(ds.Rows[0]["IsAudit"].ToString()) == 0)
                {
                    retData.errMessage = "该单据的单据类型已经被设置为不需要审核，单据不能驳回。";
                    retData.retCode = -1;
                    return retData;
                }
            }

            //期末调整库存生成的自动调价单不能驳回
            if (Draft == 2 && FVchtype == 57)
            {
                int count = GetAutoBuildCount(dbHelper, FVchcode);
                if (count > 0)
                {
                    retData.errMessage = "期末调整库存生成的调价单不能驳回。";
                    retData.retCode = -1;
                    return retData;
                }
            }

            // A Draft 2 bill at level 0 cannot be rejected here; only its drafter can revoke it,
            // through UnAuditCheck.
            if (Draft == 2 && BillLeveal == 0)
            {
                retData.errMessage = "该单据不能驳回，只能由制单人执行反审核操作。";
                retData.retCode = -1;
                return retData;
            }

            //当前单据已经被审核过，说明单据可以反审核
            if (Draft == 2)
            {
                //判断当前操作员是否特审操作员
                if (CheckOperatorExists(dbHelper, FVchtype, FVchcode, -1, FOperatorId))
                {
                    // On a Draft 2 bill, only a special auditor may go on; retCode 1 is returned
                    // without calling Audit.
                    retData.retCode = 1;
                    return retData;
                }
                else
                {
                    retData.errMessage = "单据已过账，当前操作员不在特审人中，不能驳回。";
                    retData.retCode = -1;
                    return retData;
                }
            }
            else
            {
                //判断当前操作员是否特审操作员，如果是，执行驳回        
                //判断当前操作员在本审核级次是否审核，如果是，执行驳回

                if (CheckOperatorExists(dbHelper, FVchtype, FVchcode, -1, FOperatorId))
                {
                    // A special auditor on a Draft 4 bill rejects at the current level, skipping
                    // the level and status checks.
                    retData.showInput = true;
                    retData.isAudit = true;
                }
                else
                {

                    // Draft is always 4 in this branch, so level 0 moves to the first level;
                    // otherwise a level already satisfied for "00000" moves one step on, as in
                    // AuditCheck.
                    if (BillLeveal == 0 && Draft == 4)
                        BillLeveal = GetNextLeveal(dbHelper, FVchtype, FVchcode, BillLeveal); //需要获得该单据最大审核级次
                    else if (CheckLevealAudit(dbHelper, FVchtype, FVchcode, BillLeveal, "00000"))
                        BillLeveal = GetNextLeveal(dbHelper, FVchtype, FVchcode, BillLeveal);

                    //检查操作员是否该级次人员中
                    if (CheckOperatorExists(dbHelper, FVchtype, FVchcode, BillLeveal, FOperatorId))
                    {
                        //判断当前操作员是否已经审核该单据
                        if (!GetOperatorAudit(dbHelper, FVchtype, FVchcode, BillLeveal, 0, FOperatorId))
                        {
                            // Setting the status to 0 failed, which is read as the operator having
                            // already audited this level, so rejection is refused.
                            retData.errMessage = "该单据已被当前操作员审核，不能驳回该单据。";
                            retData.retCode = -1;
                            return retData;
                        }
                        retData.showInput = true;
                        retData.isAudit = true;
                    }
                    else
                    {
                        retData.errMessage = "当前操作员不在该单据本审核级次的审核人中，不能驳回。";
                        retData.retCode = -1;
                        return retData;
                    }
                }

                // isAudit is true on every path that reaches here, because every refusal has
                // already returned.
                if (retData.isAudit)
                {
                    string errMsg = "";

                    // Rejects in mode R and passes the stored opinion to P_Jxc_Audit.
                    if (Audit(dbHelper, FVchtype, FVchcode, "R", FAuditOpinion, FOperatorId, ref errMsg))
                    {
                        retData.errMessage = "单据驳回成功。";
                        retData.retCode = 0;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            retData.errMessage = string.Format("单据驳回失败（{0}）。", errMsg);
                        }
                        else
                        {
                            retData.errMessage = "单据驳回失败。";
                        }
                        retData.retCode = -2;
                    }

                }
                // Success and failure both return here with isAudit and showInput left true.
                return retData;
            }
        }
    }
}
