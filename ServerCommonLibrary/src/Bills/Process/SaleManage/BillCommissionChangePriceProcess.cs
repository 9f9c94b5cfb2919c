/*
 * Sends each lifecycle action on a commission price-change bill to a stored procedure, using the
 * dbHelper and FBillProcessParams inherited from BillBaseProcess. Every write override first runs
 * the base implementation. It then binds the voucher code plus the header and detail XML, executes
 * one procedure, and copies its return value and @ErrorMessage output into the result. Save,
 * update and delete share one procedure and differ only in @cMode. Auditing, UnAuditing and
 * ReAuditing add a second P_Jxc_Audit call when the first one succeeds. CheckBill only validates
 * and writes nothing.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// 佣金改价单
    /// </summary>
    public class BillCommissionChangePriceProcess : BillBaseProcess
    {
        /// <summary>
        /// Holds no state of its own; the dbHelper and FBillProcessParams used by every override
        /// come from the base constructor.
        /// </summary>
        public BillCommissionChangePriceProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// Validation is handed to BillCheckFunc. A clean check returns a fresh DefaultRetData
        /// untouched, while any error message turns it into retCode -10 with the check's hash
        /// carried in rethash.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData result = new DefaultRetData();
            IHashObject checkResult       = BillCheckFunc.CheckBillCommissionChangePrice(dbHelper, FBillProcessParams);
            if (HasErrMsg(checkResult)) {
                result.retCode = -10;
                result.rethash = checkResult;
            }
            return result;
        }

        /// <summary>
        /// Calls P_Bill_Save_CommissionChangePrice in mode N. Update and Delete below make the
        /// identical call with M and D, so the three differ only in that letter.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // The base step runs first. Whatever retCode and errMessage it set are replaced by the
            // procedure's outcome below, while any other fields it filled are kept.
            DefaultRetData result = base.SaveBill();
            IHashObject   outPut;

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // Declared input-output with an empty seed so the procedure can write its reason back;
            // it is read from outPut after the call.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // retCode is the procedure's return value passed on unchanged, so its meaning and sign
            // convention are decided inside the procedure.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionChangePrice", out outPut);
            // A missing @ErrorMessage entry yields an empty string rather than null.
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }


        /// <summary>
        /// Mode M on the same save procedure, with the same parameters and result mapping as
        /// SaveBill.
        /// </summary>
        public override DefaultRetData Update()
        {
            DefaultRetData result = base.Update();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }


        /// <summary>
        /// Mode D on the same save procedure; the header and detail XML are still sent along with
        /// the voucher code.
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData result = base.Delete();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }


        /// <summary>
        /// Targets P_Bill_UnAudit_CommissionChangePrice in mode N. UpdateAudit and DeleteAudit
        /// repeat the call with M and D.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData result = base.SaveAuditBill();
            IHashObject outPut;
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }


        /// <summary>
        /// Mode M on P_Bill_UnAudit_CommissionChangePrice, mapped the same way as the other writes.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData result = base.UpdateAudit();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }


        /// <summary>
        /// Mode D on P_Bill_UnAudit_CommissionChangePrice.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData result = base.DeleteAudit();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }


        /// <summary>
        /// Runs in two stages. First P_Bill_Audit_CommissionChangePrice runs in mode N. Then, only
        /// on a positive return, P_Jxc_Audit in mode A records the voucher code and type, the
        /// operator, today's date and the audit opinion.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData result = base.Auditing();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            // A zero or negative first result skips the second stage and returns the first
            // procedure's code and message unchanged.
            if (result.retCode > 0) {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date is the server's current local date formatted as yyyy-MM-dd, not a value
                // taken from the bill.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                // This call yields only a return value with no output message, so a fixed text is
                // substituted when it fails.
                int result2 = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative result counts as failure; zero is accepted. On failure, -8286
                // replaces the first procedure's positive code and the message reports that the
                // bill audit failed.
                if (result2 < 0) {
                    result.retCode = -8286;
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }
            return result;
        }


        /// <summary>
        /// Uses the same procedure and mode as Auditing's first stage, but has no follow-up
        /// P_Jxc_Audit call, so a positive return ends the method there.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData result = base.SaveAndAudit();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }


        /// <summary>
        /// Calls P_Bill_Audit_CommissionChangePrice in mode D, then on a positive return calls
        /// P_Jxc_Audit in mode U. A negative second result becomes -8236 with a message that
        /// un-auditing the bill failed.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData result = base.UnAuditing();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0) {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result2 = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result2 < 0) {
                    result.retCode = -8236;
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }
            return result;
        }


        /// <summary>
        /// The first stage is identical to UnAuditing. It differs only in P_Jxc_Audit mode R and in
        /// the failure text, which reports a rejection failure. It shares code -8236 with
        /// UnAuditing, so the code alone does not tell the two apart.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData result = base.ReAuditing();
            IHashObject outPut;

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0) {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result2 = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result2 < 0) {
                    result.retCode = -8236;
                    result.errMessage = "单据驳回失败。";
                    return result;
                }
            }
            return result;
        }


        public override DefaultRetData SaveDraft()
        {
            DefaultRetData result = base.SaveDraft();
            IHashObject outPut;

            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_CommissionChangePrice", out outPut);
            result.errMessage = outPut.GetValue<string>("@ErrorMessage", "");
            return result;
        }
    }
}
