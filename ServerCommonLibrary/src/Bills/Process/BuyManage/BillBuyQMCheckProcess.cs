/*
 * Sends purchase inspection bills to SQL Server stored procedures for saving, editing, deleting
 * and the approval workflow. Every write method follows one pattern. It calls the matching base
 * method for a result object and queues the mode flag, voucher code, header XML and detail XML on
 * the inherited dbHelper. It then runs one procedure and copies its return value into retCode and
 * its @ErrorMessage output into errMessage. Auditing, UnAuditing and ReAuditing add a second call
 * to P_Jxc_Audit, with flag A, U or R, which runs only when the posting call returns a value above
 * zero. CheckBill writes nothing and only reports validation errors.
 */
using System;
using ServerCommonLibrary.Common;

using Galbenia.Web.Script;
using System.Data.SqlClient;
using System.Data;


namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    /// Purchase inspection bill handler. It follows the stock-loss flow but sends only the header
    /// and detail XML, with no stock or serial-number data.
    /// </summary>
    public class BillBuyQMCheckProcess : BillBaseProcess
    {
        /// <summary>
        /// Both arguments go to the base class. dbHelper and FBillProcessParams, used by every
        /// method here, are not declared in this class and so come from it.
        /// </summary>
        public BillBuyQMCheckProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// Validation only. If the checker reports errors, retCode becomes -10 and the error hash
        /// is returned in rethash. Otherwise the default result is returned.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData ret = new DefaultRetData();
            // This uses the dbHelper passed as an argument, which shadows the inherited field of
            // the same name and may be a different instance from the one the write methods use.
            IHashObject error = BillCheckFunc.CheckBillBuyQMCheck(dbHelper, FBillProcessParams);
            if (HasErrMsg(error))
            {
                ret.retCode = -10;
                ret.rethash = error;
            }
            // With no errors the new DefaultRetData comes back untouched, so retCode keeps its
            // default value.
            return ret;
        }

        public override DefaultRetData SaveBill()
        {
            // The result from the base call serves only as a container, because retCode and
            // errMessage are overwritten below by the procedure's result.
            DefaultRetData ret = base.SaveBill();
            // The out argument at the procedure call assigns hash, so this starting object is
            // replaced there.
            IHashObject hash = new HashObject();

            // cMode N, M or D selects add, change or delete in P_Bill_Save_BuyQMCheck. Save,
            // Update and Delete share this procedure.
            dbHelper.AddParameter("@cMode", "N");
            // The same four input values go to every save, unaudit and audit procedure in this
            // class. Only the mode flag and the procedure name change between methods.
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            // @ErrorMessage starts empty, so it reads as empty when the procedure reports nothing.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The procedure's return value becomes retCode directly. Its sign is what the approval
            // methods test against zero.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyQMCheck", out hash);
            // If the output hash has no @ErrorMessage entry, the empty string given as the default
            // is used.
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData ret = base.Update();
            IHashObject hash = new HashObject();

            // This is the same call as SaveBill with mode M, so the procedure changes the existing
            // bill identified by VchCode.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData ret = base.Delete();
            IHashObject hash = new HashObject();

            // Mode D still sends the full header and detail XML, not just the voucher code.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Bills still waiting for approval go to P_Bill_UnAudit_BuyQMCheck, using the same N/M/D
        /// flags.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData ret = base.SaveAuditBill();
            IHashObject hash = new HashObject();

            // These are the same parameters as SaveBill, but they go to the unaudit procedure
            // instead of the save procedure.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData ret = base.UpdateAudit();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData ret = base.DeleteAudit();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// P_Bill_Audit_BuyQMCheck posts the bill first. The approval record in P_Jxc_Audit is
        /// written only on a positive return.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            // base.Auditing() supplies the result object. Its retCode and errMessage are replaced
            // by the posting call below.
            DefaultRetData ret = base.Auditing();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // For example, a return of 1 goes on to write the approval log. A return of 0 or -3
            // skips the log and reaches the caller unchanged, with whatever @ErrorMessage the
            // procedure set.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            if (ret.retCode > 0)
            {//添加审核处理
                // This second parameter set is queued on the same dbHelper after the posting call
                // has run. It uses a lowercase @nvchcode and adds the voucher type, operator and
                // audit opinion, which the posting call does not send.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);

                // The date is the server's local current day, formatted yyyy-MM-dd.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);


                // Only the sign of this return is checked, and any value of zero or above leaves
                // the posting result in ret.
                int rowsAffected = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // On a negative return, retCode becomes -8286, but the posting already made is not
                // rolled back here.
                if (rowsAffected < 0)
                {
                    ret.retCode = -8286;
                    // This fixed message replaces any @ErrorMessage text that the posting call
                    // produced.
                    ret.errMessage = "单据审核失败。";
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// This posts in mode N without writing an approval record to P_Jxc_Audit.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData ret = base.SaveAndAudit();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The audit procedure is called directly with mode N, so the bill is posted in one
            // call without going through the save procedure.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Revoke uses mode D on the audit procedure, then logs mode U to P_Jxc_Audit. The log is
        /// written only on success.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData ret = base.UnAuditing();
            IHashObject hash = new HashObject();

            // Revoke sends mode D to the audit procedure, not to the unaudit procedure that
            // DeleteAudit uses.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            if (ret.retCode > 0)
            {//反审核处理
                // Mode U marks the log entry as a revoke. The operator and opinion come from
                // FBillProcessParams and the date from the server clock, as in Auditing.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);

                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);


                int rowsAffected = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (rowsAffected < 0)
                {
                    // -8236 differs from the -8286 that Auditing uses when the approval log fails.
                    ret.retCode = -8236;
                    ret.errMessage = "单据反审核失败。";
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Rejection also uses mode D on the audit procedure, but logs mode R. If logging fails it
        /// returns -8236, the same code as revoke.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData ret = base.ReAuditing();
            IHashObject hash = new HashObject();

            // This is the same posting call as UnAuditing. The two methods differ only in the log
            // flag and the failure message.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyQMCheck", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            if (ret.retCode > 0)
            {//驳回处理
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);

                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);


                int rowsAffected = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (rowsAffected < 0)
                {
                    ret.retCode = -8236;
                    // The rejection message differs from the revoke one even though retCode is the
                    // same, so callers must read errMessage to tell the two failures apart.
                    ret.errMessage = "单据驳回失败。";
                    return ret;
                }
            }

            // A posting step that returns zero or less reaches here with the procedure's own
            // retCode and errMessage, and no log entry is written.
            return ret;
        }
    }
}
