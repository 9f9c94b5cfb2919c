/*
 * Saves, edits, deletes, audits, un-audits, rejects, re-settles and drafts receipt bills by
 * running stored procedures on the shared dbHelper. Each override first calls the matching base
 * method and reuses the DefaultRetData it returns, then fills in retCode from the procedure's
 * return value and errMessage from the @ErrorMessage output parameter. The cMode letter tells the
 * procedure the action: N for new, M for modify, D for delete. Auditing, UnAuditing and ReAuditing
 * call P_Jxc_Audit as a second step, and only when the first procedure returns a positive code; a
 * negative result from that step replaces the return code and message. CheckBill is a separate
 * validation entry point that runs no stored procedure.
 */
using Galbenia.Web.Script;
using System;
using System.Data;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
    /// <summary>
    /// BillGatheringProcess - 客户收款单保存处理类
    /// </summary>
    public class BillGatheringProcess : BillBaseProcess
    {

        /// <summary>
        /// Passes the helper and the bill parameters straight to the base class; this class keeps
        /// no state of its own and reads FBillProcessParams and dbHelper in every operation.
        /// </summary>
        public BillGatheringProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }
        //单据保存前有些数据的检查机制
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Validation is delegated to BillCheckFunc.CheckBillGathering, which uses the helper
            // passed in as an argument rather than the dbHelper field. When HasErrMsg finds
            // nothing, a fresh DefaultRetData is returned untouched.
            DefaultRetData RetData = new DefaultRetData();
            IHashObject hsErrMsg = BillCheckFunc.CheckBillGathering(dbHelper, this.FBillProcessParams);
            if (this.HasErrMsg(hsErrMsg))
            {
                // A -10 code marks a validation failure. The per-field messages are returned as a
                // hash in rethash, not as a single string in errMessage.
                RetData.retCode = -10;
                RetData.rethash = hsErrMsg;
            }
            return RetData;
        }
        
        public override DefaultRetData SaveBill()
        {
            // The base result object is reused, so any retCode or errMessage the base set is
            // overwritten below by the procedure's values.
            DefaultRetData RetData = base.SaveBill();
            IHashObject p_hsRet = new HashObject();
            // Parameters collect on the helper until the Execute call sends them all together; N
            // asks P_Bill_Save_Gathering to insert the bill from the title, detail and settlement
            // XML.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            // @ErrorMessage is seeded with an empty string as an input-output parameter so the
            // procedure can write a message back; the value is read from p_hsRet after the call.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes the result code that callers test. The
            // Auditing-style methods below treat only values above zero as success before their
            // second step.
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Gathering", out p_hsRet);
            // The default of empty string keeps errMessage non-null when the output hash has no
            // @ErrorMessage entry.
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");

            return RetData;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData RetData = base.Update();
            IHashObject p_hsRet = new HashObject();
            // Same call as SaveBill, but M makes the procedure modify the existing bill identified
            // by VchCode.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            return RetData;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData RetData = base.Delete();
            IHashObject p_hsRet = new HashObject();
            // Delete still sends the full title, detail and settlement XML, because the procedure
            // takes the same parameter list for every mode.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            return RetData;
        }

        
        /// <summary>
        /// 已审核的单据保存
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAuditBill()
        {
            // Bills that are already audited go through P_Bill_UnAudit_Gathering instead, with the
            // same N/M/D modes and parameters as SaveBill, Update and Delete.
            DefaultRetData RetData = base.SaveAuditBill();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");

            return RetData;
        }

        public override DefaultRetData UpdateAudit()
        {
            // M mode on the audited-bill procedure edits an audited bill in place.
            DefaultRetData RetData = base.UpdateAudit();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            return RetData;
        }

        /// <summary>
        ///  已审核单据的删除
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData DeleteAudit()
        {
            // D mode on the audited-bill procedure removes an audited bill.
            DefaultRetData RetData = base.DeleteAudit();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            return RetData;
        }

        /// <summary>
        /// 单据审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Auditing()
        {
            // The first step runs P_Bill_Audit_Gathering in N mode, exactly as SaveAndAudit does;
            // the audit record call below is the only difference between the two.
            DefaultRetData RetData = base.Auditing();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
 
            // If the return code is zero or negative, the audit record is skipped and the
            // procedure's own code and message are returned.
            if (RetData.retCode > 0)
            {
                // The second call uses lowercase @nvchcode and adds the voucher type, operator,
                // audit opinion and today's date. Mode A records an audit action, while U and R
                // are used by the two methods below.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", this.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", this.FBillProcessParams.OperatorId);
                // DateTime.Now takes the server's local clock, and the yyyy-MM-dd format keeps
                // only the date part.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                int nRetCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative result counts as failure. For example, if the first procedure
                // returns 1 and P_Jxc_Audit returns -1, the method returns -8286 with a fixed
                // message; a return of 0 leaves retCode at 1.
                if (nRetCode < 0)
                {
                    RetData.retCode = -8286;
                    RetData.errMessage = "单据审核失败。";
                }
            }
            return RetData;
        }
        /// <summary>
        ///  保存并审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAndAudit()
        {
            // Uses the same procedure and N mode as Auditing but writes no P_Jxc_Audit record,
            // whatever code comes back.
            DefaultRetData RetData = base.SaveAndAudit();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            return RetData;
        }

        /// <summary>
        /// 单据反审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData RetData = base.UnAuditing();
            IHashObject p_hsRet = new HashObject();
            // D mode on the audit procedure reverses the audit.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            if (RetData.retCode > 0)
            {
                // U mode records the reversal with the same fields that Auditing sends.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", this.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", this.FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                int nRetCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (nRetCode < 0)
                {
                    // A negative audit-record result replaces the code with -8236. ReAuditing
                    // returns the same number, so only errMessage tells the two failures apart.
                    RetData.retCode = -8236;
                    RetData.errMessage = "单据反审核失败。";
                }
            }
            return RetData;
        }

        /// <summary>
        /// 单据驳回
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData ReAuditing()
        {
            // The first step is identical to UnAuditing: P_Bill_Audit_Gathering in D mode. Only
            // the R mode of the audit record and the failure message differ.
            DefaultRetData RetData = base.ReAuditing();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            if (RetData.retCode > 0)
            {
                // R marks the audit record as a rejection rather than a reversal.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", this.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", this.FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                int nRetCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (nRetCode < 0)
                {
                    RetData.retCode = -8236;
                    RetData.errMessage = "单据驳回失败。";
                }
            }
            return RetData;
        }

        /// <summary>
        /// 单据反结算
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData ReSettle()
        {
            // Re-settlement sends only the settlement type and settlement XML, with no title or
            // detail XML, to a procedure of its own, always in M mode.
            DefaultRetData RetData = base.ReSettle();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_GatheringReSettle", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");
            return RetData;
        }

        /// <summary>
        /// Drafts pass the voucher type instead of cMode and SettleType and send no settlement XML,
        /// so nothing is settled when a draft is stored.
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            DefaultRetData RetData = base.SaveDraft();
            IHashObject p_hsRet = new HashObject();
            dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            RetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Gathering", out p_hsRet);
            RetData.errMessage = p_hsRet.GetValue<string>("@ErrorMessage", "");

            return RetData;
        }

       
    }
}
