/*
 * Runs each action on a payment bill by overriding the base bill process. Every override except
 * CheckBill first calls the base method, then queues parameters on dbHelper and runs a stored
 * procedure. The parameters are a mode letter, the bill code, the settle type and the title,
 * detail and settlement XML. The procedure's return value and @ErrorMessage output then replace
 * the code and text on the base result. Audit, unaudit and reject also run P_Jxc_Audit with the
 * operator, date and opinion, but only after a positive result. CheckBill only validates,
 * returning -10 with the error hash when errors are found.
 */
using System;
using System.Data;

using Galbenia.Web.Script;

using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
	/// <summary>
    /// 付款单据处理流程
	/// </summary>
    public class BillPayMentProcess : BillBaseProcess
	{

        /// <summary>
        /// Hands the helper and the parameter object to the base class; the overrides read
        /// FBillProcessParams and use the dbHelper from there.
        /// </summary>
        public BillPayMentProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
		{
		}
        /// <summary>
        /// Validation step, separate from the save procedures: it sends no parameters and runs no
        /// procedure of its own here.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData tRet = new DefaultRetData();
            // Uses the helper passed in as an argument, not the instance dbHelper, so the caller
            // decides which connection the check runs on.
            IHashObject retHash = BillCheckFunc.CheckBillPayMent(dbHelper, this.FBillProcessParams);
            // When HasErrMsg reports errors, the whole hash goes back to the caller so every
            // message stays available, not just one string.
            if (HasErrMsg(retHash))
            {
                tRet.retCode = -10;
                tRet.rethash = retHash;
                return tRet;
            }
            // With no errors the freshly built DefaultRetData is returned untouched, so its
            // defaults signal success.
            return tRet;
        }
		public override DefaultRetData SaveBill()
		{
			// The base result is kept only as the object to return; its retCode and errMessage are
			// overwritten below by the procedure's results.
			DefaultRetData tRet = base.SaveBill();
			IHashObject tOutParams = new HashObject();
			// Mode "N" is sent to the shared payment save procedure; Update and Delete call the
			// same procedure with "M" and "D".
			dbHelper.AddParameter("@cMode", "N");
			dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
			dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
			dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
			// Seeded with an empty string as an input/output parameter so the procedure can write
			// its error text back into it.
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode; the out hash receives output
            // parameters and replaces the empty HashObject created above.
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Payment", out tOutParams);
			// Falls back to "" when the output hash has no @ErrorMessage entry, so errMessage is
			// never taken as a missing key.
			tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
			return tRet;
		}
		/// <summary>
		/// Same parameter set as SaveBill, differing only in mode "M".
		/// </summary>
		public override DefaultRetData Update()
		{
			DefaultRetData tRet = base.Update();
			IHashObject tOutParams = new HashObject();
			dbHelper.AddParameter("@cMode", "M");
			dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
			dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
			dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Payment", out tOutParams);
			tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
			return tRet;
		}
		public override DefaultRetData Delete()
		{
			// Even for mode "D" the title, detail and settlement XML are still sent, so the
			// procedure receives the same six inputs in every mode.
			DefaultRetData tRet = base.Delete();
			IHashObject tOutParams = new HashObject();
			dbHelper.AddParameter("@cMode", "D");
			dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
			dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
			dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Payment", out tOutParams);
			tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
			return tRet;
		}
		/// <summary>
		/// Mode "N" is passed to P_Bill_UnAudit_Payment rather than the plain save procedure;
		/// UpdateAudit and DeleteAudit use the same procedure with "M" and "D".
		/// </summary>
		public override DefaultRetData SaveAuditBill()
		{
			DefaultRetData tRet = base.SaveAuditBill();
			IHashObject tOutParams = new HashObject();
			dbHelper.AddParameter("@cMode", "N");
			dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
			dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
			dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");
			tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Payment", out tOutParams);
			tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
			return tRet;
		}
		public override DefaultRetData UpdateAudit()
		{
			DefaultRetData tRet = base.UpdateAudit();
			IHashObject tOutParams = new HashObject();
			dbHelper.AddParameter("@cMode", "M");
			dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
			dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
			dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");
			tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Payment", out tOutParams);
			tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
			return tRet;
		}
		public override DefaultRetData DeleteAudit()
		{
			DefaultRetData tRet = base.DeleteAudit();
			IHashObject tOutParams = new HashObject();
			dbHelper.AddParameter("@cMode", "D");
			dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
			dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
			dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");
			tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Payment", out tOutParams);
			tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
			return tRet;
		}
		/// <summary>
		/// Runs in two steps: the payment audit procedure, then P_Jxc_Audit only if the first step
		/// returned a positive code.
		/// </summary>
		public override DefaultRetData Auditing()
		{
			DefaultRetData tRet = base.Auditing();
			IHashObject tOutParams = new HashObject();
			dbHelper.AddParameter("@cMode", "N");
			dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
			dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
			dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");
			tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Payment", out tOutParams);
			tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
            // A zero or negative code from the payment procedure skips the P_Jxc_Audit step, and
            // the procedure's own code and message are returned.
            if (tRet.retCode > 0)
            {
                // Mode "A" tells P_Jxc_Audit which action to record; UnAuditing and ReAuditing
                // send "U" and "R" with the same other parameters.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date is the server's current local date as text, for example 2024-03-05 for
                // the fifth of March, not a value from the bill.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int wfRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative result counts as failure. For example, a payment return of 1
                // followed by a P_Jxc_Audit return of -1 gives retCode -8286 and the audit-failed
                // message. A P_Jxc_Audit result of 0 or more leaves the payment result unchanged.
                if (wfRet < 0)
                {
                    tRet.retCode = -8286;
                    tRet.errMessage = "单据审核失败。";
                    return tRet;
                }
            }
			return tRet;
		}
        /// <summary>
        /// Calls P_Bill_Audit_Payment in mode "N" like Auditing, but has no P_Jxc_Audit step, so no
        /// operator, date or opinion is sent.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData tRet = base.SaveAndAudit();
            IHashObject tOutParams = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Payment", out tOutParams);
            tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
            return tRet;
        }
        /// <summary>
        /// Sends mode "D" to the payment audit procedure, and then mode "U" to P_Jxc_Audit if the
        /// first call returned a positive code.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData tRet = base.UnAuditing();
            IHashObject tOutParams = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Payment", out tOutParams);
            tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
            if (tRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int wfRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (wfRet < 0)
                {
                    // A negative P_Jxc_Audit result gives -8236 with the unaudit-failed message,
                    // replacing the procedure's code and message.
                    tRet.retCode = -8236;
                    tRet.errMessage = "单据反审核失败。";
                    return tRet;
                }
            }
            return tRet;
        }
        /// <summary>
        /// Same first call as UnAuditing (mode "D" to P_Bill_Audit_Payment); only the follow-up
        /// P_Jxc_Audit mode differs, "R" here.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData tRet = base.ReAuditing();
            IHashObject tOutParams = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Payment", out tOutParams);
            tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
            if (tRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int wfRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (wfRet < 0)
                {
                    // Uses the same code -8236 as UnAuditing, so callers can only tell the two
                    // failures apart by the message text.
                    tRet.retCode = -8236;
                    tRet.errMessage = "单据驳回失败。";
                    return tRet;
                }
            }
            return tRet;
        }
        /// <summary>
        /// Sends only the bill code, settle type and settlement XML; the title and detail XML are
        /// not passed to the resettle procedure.
        /// </summary>
        public override DefaultRetData ReSettle()
        {
            DefaultRetData tRet = base.ReSettle();
            IHashObject tOutParams = new HashObject();
            // Mode "M" is the only mode this method sends.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@SettleType", this.FBillProcessParams.ApSettleType);
            dbHelper.AddParameter("@SettleXML", this.FBillProcessParams.JsXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_PaymentReSettle", out tOutParams);
            tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
            return tRet;
        }
        /// <summary>
        /// Differs from the other saves: it passes the bill type instead of a mode and settle type,
        /// and sends no settlement XML to the draft procedure.
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            DefaultRetData tRet = base.SaveDraft();
            IHashObject tOutParams = new HashObject();
            dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            tRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_PayMent", out tOutParams);
            tRet.errMessage = tOutParams.GetValue<String>("@ErrorMessage", "");
            return tRet;
        }
	}
}
