/*
 * Runs each lifecycle step of one bill type by forwarding it to a stored procedure on the shared
 * database helper. Every override except CheckBill first calls the base version and keeps the
 * object it returns. It then adds named parameters: a mode letter, the client flag, the voucher
 * code, the title and detail XML, and an in-out error text. It runs one procedure and copies the
 * return value into retCode and the output text into errMessage. Auditing, UnAuditing and
 * ReAuditing make a second call to P_Jxc_Audit, but only when the first call returns a positive
 * code.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
    /// <summary>
    /// 期初结算
    /// </summary>
    public class BillIniSettleProcess : BillBaseProcess
    {
        /// <summary>
        /// Both arguments go to the base constructor; the methods below use the inherited dbHelper
        /// and FBillProcessParams members instead of storing anything here.
        /// </summary>
        public BillIniSettleProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// 检查单据
        /// </summary>
        /// <param name="dbHelper">数据库操作帮助类</param>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData retData = new DefaultRetData();
            // Inside this method the dbHelper parameter hides the inherited member of the same
            // name, so validation runs on whatever helper the caller passes in.
            IHashObject retHash = BillCheckFunc.CheckBillIniSettle(dbHelper, this.FBillProcessParams);
            // When no error is reported, the fresh DefaultRetData is returned untouched, with
            // whatever default retCode its type gives.
            if (HasErrMsg(retHash))
            {
                // A code of -10 marks a validation failure; the caller gets the whole error hash
                // in rethash rather than a single message in errMessage.
                retData.retCode = -10;
                retData.rethash = retHash;
            }
            return retData;
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // Whatever the base step put in retData is kept, but retCode and errMessage are
            // overwritten by the procedure result below.
            DefaultRetData retData = base.SaveBill();
            IHashObject retHash = new HashObject();
            // Mode N is sent by the save paths and by Auditing, M by the update paths, and D by
            // delete, unaudit and reject; all of these share the same parameter list.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            // The error text starts empty and is declared in-out so the procedure can write a
            // message back; it is read from the output hash two lines down.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode, and the output parameters arrive in
            // retHash, replacing the empty HashObject created above.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniSettle", out retHash);
            // If the output hash has no @ErrorMessage entry, errMessage becomes an empty string.
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 更新单据
        /// </summary>
        public override DefaultRetData Update()
        {
            // Same procedure and parameters as SaveBill, differing only in the M mode letter.
            DefaultRetData retData = base.Update();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        public override DefaultRetData Delete()
        {
            // Same procedure as SaveBill, called with mode D.
            DefaultRetData retData = base.Delete();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 保存单据并审核
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            // This save-and-audit step sends mode N to P_Bill_UnAudit_IniSettle, not to the save
            // procedure.
            DefaultRetData retData = base.SaveAuditBill();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 更新单据并审核
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            // Mirrors UpdateAudit's call pattern: mode M against P_Bill_UnAudit_IniSettle.
            DefaultRetData retData = base.UpdateAudit();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 删除单据并审核
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            // Mode D against P_Bill_UnAudit_IniSettle, with the same parameter list as the other
            // steps.
            DefaultRetData retData = base.DeleteAudit();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 单据审核
        /// </summary>
        public override DefaultRetData Auditing()
        {
            // Auditing has two steps: P_Bill_Audit_IniSettle with mode N, then an audit record
            // through P_Jxc_Audit if that succeeds.
            DefaultRetData retData = base.Auditing();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            // Only a positive first result leads to the audit record. A zero or negative code is
            // returned as is, together with the procedure's own message.
            if (retData.retCode > 0)
            {
                // A, U or R tells P_Jxc_Audit which action is recorded (audit, unaudit or reject
                // in this class). The voucher type, operator id, date and audit opinion go with
                // it.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", this.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", this.FBillProcessParams.OperatorId);
                // The server's local date is sent as text in year-month-day form, with no time
                // part.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                // This call only gives back a return value; it has no error-message output.
                int nRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result replaces the first procedure's success code with -8286 and a
                // fixed message. Nothing in this method reverses what P_Bill_Audit_IniSettle
                // already did.
                if (nRet < 0)
                {
                    retData.retCode = -8286;
                    retData.errMessage = "单据审核失败。";
                    return retData;
                }
            }
            return retData;
        }

        /// <summary>
        /// 保存并审核单据
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            // Same first call as Auditing, mode N to P_Bill_Audit_IniSettle, but it makes no
            // P_Jxc_Audit record afterwards.
            DefaultRetData retData = base.SaveAndAudit();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 单据反审核
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            // Unaudit sends mode D to the audit procedure, then records action U when that returns
            // a positive code.
            DefaultRetData retData = base.UnAuditing();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            if (retData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", this.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", this.FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                int nRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (nRet < 0)
                {
                    // UnAuditing and ReAuditing both use -8236 on failure, so only errMessage
                    // tells them apart.
                    retData.retCode = -8236;
                    retData.errMessage = "单据反审核失败。";
                    return retData;
                }
            }
            return retData;
        }

        /// <summary>
        /// 单据驳回
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            // Reject follows the same path as UnAuditing (mode D, then a record on a positive
            // result), but records action R.
            DefaultRetData retData = base.ReAuditing();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@isClient", this.FBillProcessParams.IsClient);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniSettle", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            if (retData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", this.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", this.FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                int nRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (nRet < 0)
                {
                    // This is the same -8236 code as the UnAuditing failure; only the message
                    // differs.
                    retData.retCode = -8236;
                    retData.errMessage = "单据驳回失败。";
                    return retData;
                }
            }
            return retData;
        }
    }
}
