/*
 * Runs each lifecycle step of one bill type by forwarding it to a stored procedure on the shared
 * database helper. Each override except CheckBill first calls the base version and keeps its
 * returned object. It then adds a mode letter, the voucher code, the title and detail XML, and an
 * in-out error text, runs one procedure, and copies the return value and error text into the
 * result. Auditing, UnAuditing and ReAuditing write a P_Jxc_Audit record only after a positive
 * first result. SaveDraft sends the voucher type in place of a mode letter.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
    /// <summary>
    /// 客户授信开户开票
    /// </summary>
    public class BillLoanProcess : BillBaseProcess
    {
        /// <summary>
        /// Both arguments go to the base constructor; the methods below use the inherited dbHelper
        /// and FBillProcessParams members.
        /// </summary>
        public BillLoanProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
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
            // The dbHelper parameter hides the inherited member here, so validation uses the
            // helper the caller supplies.
            IHashObject retHash = BillCheckFunc.CheckBillLoan(dbHelper, this.FBillProcessParams);
            // Without errors, retData is returned as freshly constructed, so its retCode is the
            // type's default.
            if (HasErrMsg(retHash))
            {
                // -10 marks a validation failure, and the full error hash is handed back in
                // rethash.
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
            // The base result object is reused; retCode and errMessage are then overwritten by the
            // procedure outcome.
            DefaultRetData retData = base.SaveBill();
            IHashObject retHash = new HashObject();
            // Unlike the other process classes that pass @isClient, this one sends only mode,
            // voucher code and the two XML blocks. Mode N is used by the save paths, M by the
            // update paths and D by delete, unaudit and reject.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            // The error text starts empty and is in-out, so P_Bill_Save_Loan can return a message
            // through the output hash.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode, and retHash is replaced by the output
            // parameters.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Loan", out retHash);
            // If the output hash lacks @ErrorMessage, errMessage falls back to an empty string.
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 更新单据
        /// </summary>
        public override DefaultRetData Update()
        {
            // Same call as SaveBill with mode M.
            DefaultRetData retData = base.Update();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        public override DefaultRetData Delete()
        {
            // Same call as SaveBill with mode D.
            DefaultRetData retData = base.Delete();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 保存单据并审核
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            // This save-and-audit step calls P_Bill_UnAudit_Loan with mode N.
            DefaultRetData retData = base.SaveAuditBill();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 更新单据并审核
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            // Mode M against P_Bill_UnAudit_Loan.
            DefaultRetData retData = base.UpdateAudit();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 删除单据并审核
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            // Mode D against P_Bill_UnAudit_Loan.
            DefaultRetData retData = base.DeleteAudit();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 单据审核
        /// </summary>
        public override DefaultRetData Auditing()
        {
            // Two steps: P_Bill_Audit_Loan with mode N, then, on a positive result, an audit
            // record in P_Jxc_Audit.
            DefaultRetData retData = base.Auditing();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            // A zero or negative first result is returned unchanged with the procedure's message,
            // and no record is written.
            if (retData.retCode > 0)
            {
                // The letter A, U or R names the recorded action. The voucher type, operator id,
                // audit opinion and today's local date go with it.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", this.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", this.FBillProcessParams.OperatorId);
                // The date is the server's local day as year-month-day text, with no time.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                // Only the return value is read; this procedure gives no error text back.
                int nRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result replaces retCode with -8286 and a fixed message. This method
                // does not undo the earlier P_Bill_Audit_Loan call.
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
            // Same first call as Auditing, but no P_Jxc_Audit record follows.
            DefaultRetData retData = base.SaveAndAudit();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 单据反审核
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            // Unaudit sends mode D to P_Bill_Audit_Loan, then records U on a positive result.
            DefaultRetData retData = base.UnAuditing();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Loan", out retHash);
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
                    // -8236 is shared with the ReAuditing failure; the message is the only
                    // difference.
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
            // Reject follows UnAuditing's path, mode D and then a record on success, but records
            // R.
            DefaultRetData retData = base.ReAuditing();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Loan", out retHash);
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
                    retData.retCode = -8236;
                    retData.errMessage = "单据驳回失败。";
                    return retData;
                }
            }
            return retData;
        }

        /// <summary>
        /// 保存草稿
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            // Drafts go through their own procedure and take the voucher type where the other
            // steps pass a mode letter. The same error-text handling applies.
            DefaultRetData retData = base.SaveDraft();
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The return code and @ErrorMessage of P_Bill_Draft_Loan are passed back the same way
            // as in the other steps.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Loan", out retHash);
            retData.errMessage = retHash.GetValue<String>("@ErrorMessage", "");
            return retData;
        }
    }
}
