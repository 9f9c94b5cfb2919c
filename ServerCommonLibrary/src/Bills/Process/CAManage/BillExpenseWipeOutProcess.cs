/*
 * Runs each step of this bill type's lifecycle through a stored procedure on the inherited
 * dbHelper, after calling the matching base method. Save, update and delete use
 * P_Bill_Save_ExpenseWipeOut, and their Audit-suffixed variants use P_Bill_UnAudit_ExpenseWipeOut.
 * Auditing, SaveAndAudit, UnAuditing and ReAuditing use P_Bill_Audit_ExpenseWipeOut, and SaveDraft
 * uses P_Bill_Draft_ExpenseWipeOut. Each call sends the voucher code and the title and detail XML,
 * sets retCode from the return value and sets errMessage from the @ErrorMessage output. After a
 * positive retCode, Auditing, UnAuditing and ReAuditing also call P_Jxc_Audit with mode A, U or R.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.CAManage
{
    //费用核销
    public class BillExpenseWipeOutProcess : BillBaseProcess
    {
        public BillExpenseWipeOutProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// Validation goes through BillCheckFunc using the dbHelper argument rather than the
        /// inherited field.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData result = new DefaultRetData();

            //检查单据有效性
            IHashObject checkResult = BillCheckFunc.CheckBillExpenseWipeOut(dbHelper, FBillProcessParams);

            if (HasErrMsg(checkResult))
            {
                // Failed validation returns -10 with the full check result in rethash. A clean
                // check returns the default result unchanged.
                result.retCode = -10;
                result.rethash = checkResult;
                return result;
            }
            return result;
        }

        public override DefaultRetData SaveBill()
        {
            // The base result object is reused; only its retCode and errMessage are set from the
            // procedure below.
            DefaultRetData funcresult = base.SaveBill();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);            
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The return value becomes retCode directly. @ErrorMessage is read from the output
            // hash, with "" as the default.
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData funcresult = base.Update();

            IHashObject checkResult = new HashObject();
            // Mode M selects update in the same save procedure.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData funcresult = base.Delete();

            IHashObject checkResult = new HashObject();
            // Mode D selects delete in the same save procedure.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        /// <summary>
        /// Runs P_Bill_UnAudit_ExpenseWipeOut rather than the save procedure, with mode N.
        /// UpdateAudit and DeleteAudit send M and D to the same procedure.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData funcresult = base.SaveAuditBill();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        /// <summary>
        /// Mode M on the UnAudit procedure.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData funcresult = base.UpdateAudit();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        /// <summary>
        /// Mode D on the UnAudit procedure.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData funcresult = base.DeleteAudit();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        /// <summary>
        /// Works in two steps. First the audit procedure runs with mode N. Only if it returns a
        /// positive value does P_Jxc_Audit run with mode A. A zero or negative first result is
        /// returned as is, and the second step is skipped.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData funcresult = base.Auditing();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            if (funcresult.retCode > 0)
            {
                // The second call adds its own parameters on the same dbHelper: the bill type,
                // operator, today's date and the audit opinion.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Today's local date as text: four-digit year, two-digit month and two-digit day,
                // joined by hyphens.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative P_Jxc_Audit result counts as failure, replacing retCode with
                // -8286 and a fixed message. Otherwise the first retCode stands; for example, 1
                // from the audit procedure and 0 from P_Jxc_Audit returns 1.
                if (ret < 0)
                {
                    funcresult.retCode = -8286;
                    funcresult.errMessage = "单据审核失败。";
                    return funcresult;
                }
            }
            return funcresult;
        }

        /// <summary>
        /// Uses the same procedure and mode as the first step of Auditing but has no P_Jxc_Audit
        /// step.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData funcresult = base.SaveAndAudit();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        /// <summary>
        /// Runs the audit procedure with mode D, then on a positive result calls P_Jxc_Audit with
        /// mode U.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData funcresult = base.UnAuditing();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");

            if (funcresult.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative P_Jxc_Audit result here sets retCode to -8236 with a fixed message.
                // Any other result leaves the first retCode.
                if (ret < 0)
                {
                    funcresult.retCode = -8236;
                    funcresult.errMessage = "单据反审核失败。";
                    return funcresult;
                }
            }
            return funcresult;
        }

        /// <summary>
        /// The first step matches UnAuditing (mode D). The follow-up P_Jxc_Audit call uses mode R,
        /// and its failure also gives -8236, with a different message.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData funcresult = base.ReAuditing();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");

            if (funcresult.retCode > 0)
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
                    funcresult.retCode = -8236;
                    funcresult.errMessage = "单据驳回失败。";
                    return funcresult;
                }
            }
            return funcresult;
        }

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData funcresult = base.SaveDraft();
            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_ExpenseWipeOut", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

    }
}
