/*
 * Moves an other-payment bill through its lifecycle by passing the bill's code and its header and
 * detail XML to stored procedures on the shared DbHelper. Each override first calls its base
 * method and keeps the DefaultRetData that comes back. It then overwrites retCode with the
 * procedure's return value and errMessage with the @ErrorMessage output. Saving, modifying and
 * deleting share one save procedure and differ only in the @cMode letter N, M or D, and the
 * audited variants use an unaudit procedure in the same way. Auditing, un-auditing and rejecting
 * make a second call to P_Jxc_Audit only when the first call returns a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
    /// <summary>
    /// Declares no fields of its own; every value it sends comes from the inherited
    /// FBillProcessParams, and every call goes through the inherited dbHelper.
    /// </summary>
    public class BillOtherPayMentProcess : BillBaseProcess
    {
        #region 过程方法
        /// <summary>
        /// Passes both arguments straight to the base constructor and adds no setup of its own.
        /// </summary>
        public BillOtherPayMentProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) : base(dbHelper, ABillProcessParams) { }

        /// <summary>
        /// Validation is delegated to BillCheckFunc.CheckBillOtherPayMent using the dbHelper
        /// argument rather than the inherited one. When HasErrMsg finds an error in the returned
        /// hash, retCode becomes -10 and the hash goes back in rethash so the caller can show the
        /// messages. Otherwise the newly built DefaultRetData is returned untouched.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData dataRet = new DefaultRetData();
            IHashObject rethash = BillCheckFunc.CheckBillOtherPayMent(dbHelper, FBillProcessParams);
            if (this.HasErrMsg(rethash))
            {
                dataRet.retCode = -10;
                dataRet.rethash = rethash;
            }
            return dataRet;
        }

        public override DefaultRetData SaveBill()
        {
            DefaultRetData dataRet = base.SaveBill();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            // Starts empty as an input-output parameter so the procedure can write its failure
            // text back. GetValue then falls back to "" if the output is not present.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        public override DefaultRetData Update()
        {
            DefaultRetData dataRet = base.Update();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// Same call with mode "D"; the header and detail XML are still sent alongside the delete
        /// mode.
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData dataRet = base.Delete();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }

        /// <summary>
        /// Sends mode "N" to P_Bill_UnAudit_OtherPayment. This method and the next two mirror
        /// SaveBill, Update and Delete, but call that procedure instead of the save one.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData dataRet = base.SaveAuditBill();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// Mode "M" against the unaudit procedure, the counterpart of Update.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData dataRet = base.UpdateAudit();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// Mode "D" against the unaudit procedure, the counterpart of Delete.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData dataRet = base.DeleteAudit();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// Runs in two steps. First, P_Bill_Audit_OtherPayment runs in mode "N". Only if that
        /// returns a positive code does P_Jxc_Audit run in mode "A", with the bill code, type,
        /// operator, today's date and the audit opinion. A first result of zero or below is
        /// returned as it is, and the second step is skipped.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData dataRet = base.Auditing();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            if (dataRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", base.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", base.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", base.FBillProcessParams.OperatorId);
                // Sends only the date part of the server's local clock, formatted as yyyy-MM-dd,
                // so the time of day is dropped.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", base.FBillProcessParams.AuditOpinion);
                int tmpint = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // P_Jxc_Audit's result is only tested for being negative, so zero counts as
                // success. On failure, retCode becomes -8286 and the fixed "bill audit failed"
                // text replaces the message from the first procedure.
                if (tmpint < 0)
                {
                    dataRet.retCode = -8286;
                    dataRet.errMessage = "单据审核失败。";
                    return dataRet;
                }
            }
            return dataRet;
        }
        /// <summary>
        /// Runs only the first step of Auditing, P_Bill_Audit_OtherPayment in mode "N". P_Jxc_Audit
        /// is not called, so no operator, date or opinion is passed.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData dataRet = base.SaveAndAudit();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }

        /// <summary>
        /// Un-auditing calls the audit procedure in mode "D". On a positive result, it records the
        /// action through P_Jxc_Audit in mode "U".
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData dataRet = base.UnAuditing();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            if (dataRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", base.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", base.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", base.FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", base.FBillProcessParams.AuditOpinion);
                int tmpint = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative logging result becomes -8236 with the fixed "bill un-audit failed"
                // message.
                if (tmpint < 0)
                {
                    dataRet.retCode = -8236;
                    dataRet.errMessage = "单据反审核失败。";
                    return dataRet;
                }
            }
            return dataRet;
        }

        /// <summary>
        /// Rejection runs the same first step as UnAuditing (mode "D" on the audit procedure). It
        /// differs only in passing mode "R" to P_Jxc_Audit.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData dataRet = base.ReAuditing();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OtherPayment", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            if (dataRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", base.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", base.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", base.FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", base.FBillProcessParams.AuditOpinion);
                int tmpint = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Uses the same -8236 code as UnAuditing, so only the message text, "bill
                // rejection failed", tells the two failures apart.
                if (tmpint < 0)
                {
                    dataRet.retCode = -8236;
                    dataRet.errMessage = "单据驳回失败。";
                    return dataRet;
                }
            }
            return dataRet;
        }
        #endregion

        #region 相关过程

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData dataRet = base.SaveDraft();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@nVchtype", base.FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_OtherPayMent", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        #endregion
    }
}
