/*
 * Carries each lifecycle action on a split-expense allotment bill to a stored procedure. Every
 * override first runs the base implementation, then queues named parameters on the shared dbHelper
 * and executes one procedure. The procedure's return value replaces the base result's retCode, and
 * its @ErrorMessage output replaces errMessage. A mode letter (N, M, D) tells the procedure which
 * action to take. Auditing, UnAuditing and ReAuditing make a second call to P_Jxc_Audit, but only
 * when the first call returned a positive code.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;

using System.Data.SqlClient;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// Checks and persists split-expense allotment bills; the dbHelper and FBillProcessParams
    /// members used throughout are inherited, not declared here.
    /// </summary>
    public class BillSplitExpenseAllotProcess : BillBaseProcess
    {
        /// <summary>
        /// Passes both arguments straight to the base class; no state of its own is added.
        /// </summary>
        public BillSplitExpenseAllotProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// Uses the dbHelper argument, not the inherited field. It leaves lRet at its constructed
        /// defaults unless the check reports errors, in which case retCode becomes -10 and rethash
        /// carries the error hash.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData lRet = new DefaultRetData();
            IHashObject lErrors;
            lErrors = BillCheckFunc.CheckBillSplitExpenseAllot(dbHelper, FBillProcessParams);
            if (HasErrMsg(lErrors))
            {
                lRet.retCode = -10;
                lRet.rethash = lErrors;
            }

            return lRet;
        }

        /// <summary>
        /// Mode N on P_Bill_Save_BuildSplitExpenseallot, with the title, fee-allot and split-allot
        /// XML. Whatever retCode and errMessage base.SaveBill set are overwritten by the
        /// procedure's results.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            DefaultRetData lRet = base.SaveBill();
            IHashObject lPrmsOut = new HashObject();
            // Parameters accumulate on dbHelper until the Execute call below, so all of them must
            // be added before it runs.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddParameter("@BuildSplitAllotXML", FBillProcessParams.ExpenseAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuildSplitExpenseallot", out lPrmsOut);
            // Falls back to an empty string when the procedure leaves @ErrorMessage unset.
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");
            return lRet;
        }

        /// <summary>
        /// Same procedure and XML payload as SaveBill, with mode M.
        /// </summary>
        public override DefaultRetData Update()
        {
            DefaultRetData lRet = base.Update();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddParameter("@BuildSplitAllotXML", FBillProcessParams.ExpenseAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");
            return lRet;
        }

        /// <summary>
        /// Same procedure and payload again with mode D. The XML parameters are still sent even
        /// though the vchcode identifies the bill.
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData lRet = base.Delete();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddParameter("@BuildSplitAllotXML", FBillProcessParams.ExpenseAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");
            return lRet;
        }

        /// <summary>
        /// Mode N, sent to P_Bill_UnAudit_BuildSplitExpenseallot rather than the save procedure,
        /// with the same three XML parameters as SaveBill.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData lRet = base.SaveAuditBill();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddParameter("@BuildSplitAllotXML", FBillProcessParams.ExpenseAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");

            return lRet;
        }

        /// <summary>
        /// Mode M on the same unaudit-named procedure as SaveAuditBill.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData lRet = base.UpdateAudit();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddParameter("@BuildSplitAllotXML", FBillProcessParams.ExpenseAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");
            return lRet;
        }

        /// <summary>
        /// Mode D on the same unaudit-named procedure.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData lRet = base.DeleteAudit();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddParameter("@BuildSplitAllotXML", FBillProcessParams.ExpenseAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");
            return lRet;
        }

        /// <summary>
        /// Runs in two stages. Stage one sends mode N to P_Bill_Audit_BuildSplitExpenseallot with
        /// only the vchcode and fee-allot XML.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData lRet = base.Auditing();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");



            // Stage two runs only for a positive stage-one code. A zero or negative code is
            // returned as is, with the procedure's own message.
            if (lRet.retCode > 0)
            {
                // Mode A records the audit action, the operator id, today's date and the audit
                // opinion through P_Jxc_Audit.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Local server date, year-month-day with zero padding, so the value is always ten
                // characters.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int rev = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                // Only a negative return counts as failure. Zero or a positive value leaves lRet
                // holding stage one's code and message.
                if (rev < 0)
                {
                    // Replaces stage one's code with -8286. The Chinese message reports that the
                    // bill audit failed.
                    lRet.retCode = -8286;
                    lRet.errMessage = "单据审核失败。";
                    return lRet;
                }
            }
            return lRet;
        }

        /// <summary>
        /// Unlike Auditing, this calls only the bill procedure (mode N) and never records anything
        /// through P_Jxc_Audit.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData lRet = base.SaveAndAudit();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");
            return lRet;
        }

        /// <summary>
        /// Mode D on the audit procedure undoes the bill-level audit first. The P_Jxc_Audit record
        /// with mode U follows only if that returns a positive code.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData lRet = base.UnAuditing();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");

            // A non-positive code skips the P_Jxc_Audit step, so a failed undo writes nothing
            // there.
            if (lRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int rev = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (rev < 0)
                {
                    // Shares -8236 with ReAuditing's failure code, so callers can tell the two
                    // apart only by errMessage. This message reports that the reverse audit
                    // failed.
                    lRet.retCode = -8236;
                    lRet.errMessage = "单据反审核失败。";
                    return lRet;
                }
            }
            return lRet;
        }

        /// <summary>
        /// Makes the same first call as UnAuditing (mode D on the audit procedure). Only the second
        /// call differs: mode R on P_Jxc_Audit.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData lRet = base.ReAuditing();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");


            // As in UnAuditing, the P_Jxc_Audit step runs only after a positive first result.
            if (lRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int rev = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (rev < 0)
                {
                    // Same code as the UnAuditing failure. The Chinese message reports that the
                    // rejection failed.
                    lRet.retCode = -8236;
                    lRet.errMessage = "单据驳回失败。";
                    return lRet;
                }
            }
            return lRet;
        }

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData lRet = base.SaveDraft();
            IHashObject lPrmsOut = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            lRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_BuildSplitExpenseallot", out lPrmsOut);
            lRet.errMessage = lPrmsOut.GetValue<string>("@ErrorMessage", "");
            return lRet;
        }
    }
}
