/*
 * Drives the current-account write-off bill through its lifecycle by sending the same set of bill
 * values to one of three stored procedures, with a one-letter mode choosing the action. Save,
 * update and delete go to P_Bill_Save_Cancel. The save-and-audit, update-and-audit and
 * delete-and-audit variants go to P_Bill_UnAudit_Cancel. Auditing, save-then-audit, un-auditing
 * and rejecting go to P_Bill_Audit_Cancel. Each operation first calls the matching base method,
 * keeps that result object and then overwrites its return code and error message with the
 * procedure's. Auditing, un-auditing and rejecting also write an approval record through
 * P_Jxc_Audit, but only when the bill procedure returned a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
    /// <summary>
    /// 往来核销单
    /// </summary>
    public class BillWlhxProcess : BillBaseProcess 
    {
        /// <summary>
        /// Passes the helper and the bill parameters to the base constructor; the methods below
        /// work through the inherited dbHelper and FBillProcessParams members.
        /// </summary>
        public BillWlhxProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams):base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// 单据校验-实现方法
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Starts from a default result; when the check finds no error this object is returned
            // untouched, so DefaultRetData's defaults act as the success value.
            DefaultRetData result = new DefaultRetData();
            // Uses the dbHelper argument, which hides the inherited field of the same name, so the
            // check runs on whichever helper the caller passes in.
            IHashObject checkHash = BillCheckFunc.CheckBillWlhx(dbHelper, this.FBillProcessParams);
            if (this.HasErrMsg(checkHash))
            {
                // -10 marks a validation failure, and the whole check hash goes back in rethash so
                // the caller can show every error rather than one message.
                result.retCode = -10;
                result.rethash = checkHash;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 单据保存
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveBill()
        {
            // The base result object is reused as the return value; its retCode and errMessage are
            // replaced below by the procedure's, and the procedure runs whatever the base call
            // returned.
            DefaultRetData result = base.SaveBill();
            // This empty hash is only a placeholder: the out argument of the execute call below
            // replaces it with the procedure's output parameters.
            IHashObject retHash = new HashObject();
            // Mode N creates the bill; Update and Delete send exactly the same values to the same
            // procedure with M and D, so the procedure alone decides which values each mode uses.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            // The cancel type, both settle types and the three XML values are passed as they are;
            // nothing here checks or converts them.
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            // Seeded with an empty string so the parameter is sent as input-output and the
            // procedure can write its error text back into it.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode directly; the audit methods below treat
            // only a value above zero as success.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Cancel", out retHash);
            // Falls back to an empty string when the output hash has no @ErrorMessage entry.
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 单据修改
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Update()
        {
            // Same call as SaveBill apart from mode M, again on P_Bill_Save_Cancel.
            DefaultRetData result = base.Update();

            //2--修改单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 单据删除
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Delete()
        {
            // Mode D on P_Bill_Save_Cancel; the title and both cancel XML values are still sent
            // even though the mode is a delete.
            DefaultRetData result = base.Delete();

            //2--删除单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 保存并审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAuditBill()
        {
            // This and the next two methods pair with SaveBill, Update and Delete through the same
            // modes N, M and D, but call P_Bill_UnAudit_Cancel instead.
            DefaultRetData result = base.SaveAuditBill();

            //2--保存并审核单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 修改并审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData result = base.UpdateAudit();

            //2--修改并审核单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 删除并审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData result = base.DeleteAudit();

            //2--删除并审核单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Auditing()
        {
            // Two steps: mode N on P_Bill_Audit_Cancel changes the bill, then P_Jxc_Audit records
            // the approval.
            DefaultRetData result = base.Auditing();

            //2--审核单据。
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            // Only a positive return counts as success; zero or a negative value skips the
            // approval record and is returned as it is, together with the procedure's error text.
            if (result.retCode > 0)
            {
                //3--保存审批记录
                dbHelper.AddParameter("@cMode", "A");
                // This second batch of parameters is added only after the first procedure has run;
                // mode A marks the record as an approval, while UnAuditing and ReAuditing send U
                // and R to the same procedure.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Stamps the record with the server's local date as a ten-character year-month-day
                // string with no time part.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                // Only the return value is read here; no @ErrorMessage parameter is added for this
                // procedure.
                int res = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result replaces the code with -8286 and a fixed message, so any text
                // from step 2 is discarded; zero or a positive result leaves the successful result
                // from step 2 in place.
                if (res < 0)
                {
                    result.retCode = -8286;//审核单据失败。
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// 保存后直接审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAndAudit()
        {
            // Unlike Auditing, this sends mode N to P_Bill_Audit_Cancel and returns at once,
            // without writing an approval record through P_Jxc_Audit.
            DefaultRetData result = base.SaveAndAudit();

            //2--审核单据。
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 反审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UnAuditing()
        {
            // Un-auditing reuses P_Bill_Audit_Cancel with mode D; ReAuditing below makes the
            // identical call and differs only in the approval record it writes.
            DefaultRetData result = base.UnAuditing();

            //2--反审核单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            // As in Auditing, the approval record is written only after a positive return.
            if (result.retCode > 0)
            {
                //3--保存审批记录
                dbHelper.AddParameter("@cMode", "U");
                // Mode U records the un-audit in P_Jxc_Audit, with the same operator, date and
                // opinion fields as an approval.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int res = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (res < 0)
                {
                    // -8236 is also what ReAuditing returns when its record fails, so only
                    // errMessage tells the two failures apart.
                    result.retCode = -8236;//反审核单据失败。
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// 驳回单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData ReAuditing()
        {
            // The bill procedure receives exactly the same input as in UnAuditing; a rejection
            // differs only in the R mode of the approval record.
            DefaultRetData result = base.ReAuditing();

            //2--驳回单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nCancelType", this.FBillProcessParams.CancelType);
            dbHelper.AddParameter("@nAPSettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@nARSettleType", this.FBillProcessParams.ArSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@APCancelXML", this.FBillProcessParams.ApCancelXml);
            dbHelper.AddParameter("@ARCancelXML", this.FBillProcessParams.ArCancelXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Cancel", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                //3--保存审批记录
                dbHelper.AddParameter("@cMode", "R");
                // Mode R logs the rejection, with the auditor's opinion as its message.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int res = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (res < 0)
                {
                    result.retCode = -8236;//驳回单据失败。
                    result.errMessage = "单据驳回失败。";
                    return result;
                }
            }

            return result;
        }

    }
}
