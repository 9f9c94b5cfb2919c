/*
 * Pushes one bill through check, save, edit, delete, audit, unaudit, reject and draft by turning
 * each overridden base operation into a stored procedure call. Each call is fed from the inherited
 * FBillProcessParams: the voucher code, header XML and detail XML. Every override runs the
 * matching base method first and reuses its result object, then overwrites retCode and errMessage
 * with the procedure's return value and its @ErrorMessage output. The operation picks the
 * procedure, and an @cMode letter (N, M or D) picks the action inside it. Auditing, UnAuditing and
 * ReAuditing add a second call, P_Jxc_Audit, only after the first call returns a positive value.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
    /// <summary>
    /// 费用收入单 处理流程对象 
    /// </summary>
    public class BillOtherGatheringProcess : BillBaseProcess
    {
        /// <summary>
        /// Holds no state of its own; the helper and the parameter bundle go to the base class, and
        /// every override below reads them back through the inherited dbHelper and
        /// FBillProcessParams members.
        /// </summary>
        public BillOtherGatheringProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// 单据检查操作
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Uses the dbHelper argument, which shadows the inherited field. When the check
            // reports nothing, this fresh object is returned as is, so a passing check carries
            // whatever retCode DefaultRetData starts with.
            DefaultRetData defaultRetData = new DefaultRetData();


            IHashObject checkMsg = BillCheckFunc.CheckBillOtherGathering(dbHelper, FBillProcessParams);
            // Any error in the check map fails the whole check with ErrCheckBillFail, and the full
            // map, not one string, is returned in rethash so every message reaches the caller.
            if (HasErrMsg(checkMsg))
            {
                defaultRetData.retCode = (int)TBillReturnCode.ErrCheckBillFail;
                defaultRetData.rethash = checkMsg;
            }


            return defaultRetData;
        }

        /// <summary>
        /// 保存暂存
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // The base result is reused only as a container: retCode and errMessage are
            // overwritten below, so the returned code reflects the procedure call, not the base
            // step.
            DefaultRetData defaultRetData = base.SaveBill();

            // This initial HashObject is discarded, because the out argument of the execute call
            // must assign the variable.
            IHashObject outExecParamMsg = new HashObject();
            // Mode N is all that separates this call from Update (M) and Delete (D), which send
            // the same parameters to the same procedure.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // @ErrorMessage starts empty and is input-output, so whatever text the procedure
            // writes back shows up in the output map read after the call.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OtherGathering", out outExecParamMsg);
            // GetValue falls back to an empty string when the output map has no @ErrorMessage
            // entry.
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 修改暂存单据
        /// </summary>
        public override DefaultRetData Update()
        {
            // Same parameters and procedure as SaveBill; only mode M differs.
            DefaultRetData defaultRetData = base.Update();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 删除暂存单据
        /// </summary>
        public override DefaultRetData Delete()
        {
            // Delete still sends both XML payloads with mode D, so the procedure receives the
            // whole bill and not just the voucher code.
            DefaultRetData defaultRetData = base.Delete();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 保存审核单据
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            // Saving an audited bill goes to P_Bill_UnAudit_OtherGathering with mode N.
            // UpdateAudit and DeleteAudit reuse that procedure with M and D, mirroring the plain
            // save trio.
            DefaultRetData defaultRetData = base.SaveAuditBill();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 修改审核单据
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            // Same call as SaveAuditBill, with mode M.
            DefaultRetData defaultRetData = base.UpdateAudit();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 删除审核单据
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            // Mode D on the same procedure as SaveAuditBill and UpdateAudit.
            DefaultRetData defaultRetData = base.DeleteAudit();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        public override DefaultRetData Auditing()
        {
            // Works in two steps. First P_Bill_Audit_OtherGathering runs in mode N. Then
            // P_Jxc_Audit runs in mode A with voucher type, operator, date and opinion, but only
            // after a positive return from the first.
            DefaultRetData defaultRetData = base.Auditing();

            IHashObject stockMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherGathering", out stockMsg);
            defaultRetData.errMessage = stockMsg.GetValue("@ErrorMessage", "");

            // A zero or negative result skips P_Jxc_Audit and returns the procedure's code and
            // message as they are. Example: if the first call returns 1 and P_Jxc_Audit returns
            // -1, the result is ErrAuditFail; if P_Jxc_Audit returns 0, retCode stays 1.
            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date comes from the server's local clock as a year-month-day string with no
                // time part, not from the bill.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // Only a negative return counts as failure; zero or positive leaves the first
                // procedure's retCode and message in place.
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    // On failure the procedure's message is replaced by a fixed text, and nothing
                    // in this method undoes the first procedure's work.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrAuditFail;
                    defaultRetData.errMessage = "单据审核失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;
        }

        /// <summary>
        /// 暂存单据并审核单据
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            // Uses the same procedure and mode as Auditing's first step but makes no P_Jxc_Audit
            // call, so operator, date and opinion are not sent.
            DefaultRetData defaultRetData = base.SaveAndAudit();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 反审核单据
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            // Reversal runs the audit procedure in mode D, then P_Jxc_Audit in mode U if that
            // returns a positive value.
            DefaultRetData defaultRetData = base.UnAuditing();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // As in Auditing, only a negative return from P_Jxc_Audit overrides the first
                // procedure's result.
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    // Failure reports ErrUnAuditFail with a fixed message in place of the
                    // procedure's text.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据反审核失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;
        }

        /// <summary>
        /// 驳回单据
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            // Rejection repeats UnAuditing's first step exactly, mode D on the audit procedure;
            // only P_Jxc_Audit's mode R and the failure text differ.
            DefaultRetData defaultRetData = base.ReAuditing();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    // Reuses ErrUnAuditFail, so a caller can tell a failed reject from a failed
                    // unaudit only by the message text.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据驳回失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;
        }

        /// <summary>
        /// 暂存单据
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            // The draft call sends @nVchtype where the other calls send @cMode, so the procedure
            // gets the voucher type rather than an action letter.
            DefaultRetData defaultRetData = base.SaveDraft();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_OtherGathering", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }
    }
}
