/*
 * Carries out each save, edit, delete, audit and draft action on a commission-settlement bill by
 * first running the matching base-class step and then handing the bill held in FBillProcessParams
 * to a stored procedure. Most actions send the same parameter set and differ only in the @cMode
 * letter (N, M or D) and in which of the save, unaudit or audit procedures they call; the draft
 * action sends a smaller set. Each procedure's return value goes into retCode and its
 * @ErrorMessage output into errMessage. Auditing, UnAuditing and ReAuditing then make a second
 * call, to P_Jxc_Audit, only when the first call returned a positive code. CheckBill stands apart:
 * it only validates and returns the checker's hash on error.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// Commission-settlement bill processor; every action method reuses the DefaultRetData returned
    /// by its base-class counterpart and replaces its retCode and errMessage with the stored
    /// procedure's results, so anything else the base set passes through unchanged.
    /// </summary>
    public class BillCommissionSettleProcess : BillBaseProcess 
    {
        /// <summary>
        /// Passes the database helper and bill parameters straight to BillBaseProcess; the methods
        /// below reach them through dbHelper and FBillProcessParams, which this class does not
        /// declare.
        /// </summary>
        public BillCommissionSettleProcess(Galbenia.Web.Script.DbHelper dbHelper,TBillProcessParam ABillProcessParams)
            : base(dbHelper,ABillProcessParams)
        { 
            
        }

        #region 单据保存

        /// <summary>
        /// Validation only: runs the commission-settlement checker with the helper passed in rather
        /// than the instance one, and calls no stored procedure of its own.
        /// </summary>
        public override DefaultRetData CheckBill(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // When the checker finds no error this fresh object is returned untouched, so callers
            // see whatever retCode DefaultRetData starts with.
            DefaultRetData defaultRetData = new DefaultRetData();
            
            IHashObject checkResult = BillCheckFunc.CheckBillCommissionSettle(dbHelper, FBillProcessParams);
            // HasErrMsg alone decides failure from the checker's hash; when it finds none, the
            // hash is not returned.
            if (HasErrMsg(checkResult))
            {
                // -10 marks a validation failure; the whole checker hash goes back in rethash so
                // the caller can show every message, and errMessage is left unset.
                defaultRetData.retCode = -10;
                defaultRetData.rethash = checkResult;
            } 
            
            return defaultRetData;
        }

        /// <summary>
        /// New bill: base save first, then P_Bill_Save_CommissionSettle in mode N.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            DefaultRetData defaultRetData = base.SaveBill();

            // Placeholder; the out argument of the execute call replaces it with the procedure's
            // output values, which are read below by parameter name.
            IHashObject result = new HashObject();
            // Parameter set shared by every save and audit action here; only @cMode and the
            // procedure name change between methods.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // JsXml is sent as @GatherXML and OutQtyXml as @ToOutQtyXML; the procedure receives
            // them by these names, so they must stay in step with it.
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            // Starts empty so the procedure can write its message back; it is read after the call
            // with "" as the default passed to GetValue.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode, replacing whatever base.SaveBill put
            // there.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionSettle",out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Edit of an existing bill: same procedure and parameters as SaveBill, with mode M.
        /// </summary>
        public override DefaultRetData Update()
        {
            DefaultRetData defaultRetData = base.Update();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML",FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Delete: mode D through the same save procedure, still sending the full XML set.
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData defaultRetData = base.Delete();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Saving a bill that has already been audited: mode N, but sent to
        /// P_Bill_UnAudit_CommissionSettle instead of the save procedure.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData defaultRetData = base.SaveAuditBill();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Editing an audited bill: mode M through the unaudit procedure.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData defaultRetData = base.UpdateAudit();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Deleting an audited bill: mode D through the unaudit procedure.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData defaultRetData = base.DeleteAudit();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Approval: mode N through P_Bill_Audit_CommissionSettle, then, only on a positive return,
        /// an audit record through P_Jxc_Audit in mode A.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData defaultRetData = base.Auditing();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            // A return of zero or below skips the audit record and hands back the first
            // procedure's code and message as they are.
            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                // This second parameter set identifies the bill by VchCode and VchType and records
                // the operator, today's date and the audit opinion.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID",FBillProcessParams.OperatorId);
                // Local server date as four-digit year, month and day joined by hyphens; the time
                // of day is dropped.
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage",FBillProcessParams.AuditOpinion);

                int iRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative iRet counts as failure, so zero is accepted. On failure retCode
                // and errMessage are replaced, and the first procedure's work is not repeated or
                // reversed here.
                if (iRet < 0)
                {
                    // -8286 is the approval-failure code; the message reports that the bill audit
                    // failed.
                    defaultRetData.retCode = -8286;
                    defaultRetData.errMessage = "单据审核失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;
        }

        /// <summary>
        /// Save and approve in one step: mode N through the audit procedure, and unlike Auditing no
        /// P_Jxc_Audit record is written.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData defaultRetData = base.SaveAndAudit();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Reverse audit: mode D through the audit procedure, then an audit record in mode U when
        /// the first call returns a positive code.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData defaultRetData = base.UnAuditing();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID",FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage",FBillProcessParams.AuditOpinion);

                int iRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (iRet < 0)

                {
                    // Failure code -8236 with a message saying the reverse audit failed.
                    defaultRetData.retCode = -8236;
                    defaultRetData.errMessage = "单据反审核失败。";
                    return defaultRetData;
                }
            }
    
            return defaultRetData;
        }

        /// <summary>
        /// Rejection: same first call as UnAuditing (mode D, audit procedure); only the P_Jxc_Audit
        /// mode differs, R instead of U.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData defaultRetData = base.ReAuditing();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);  
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID",FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage",FBillProcessParams.AuditOpinion);

                int iRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (iRet < 0)
                {
                    // Shares -8236 with UnAuditing, so only errMessage, which reports that the
                    // rejection failed, tells the two apart.
                    defaultRetData.retCode = -8236;
                    defaultRetData.errMessage = "单据驳回失败。";
                    return defaultRetData;
                }

            }
            return defaultRetData;
        }

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData defaultRetData = base.SaveDraft();

            IHashObject result = new HashObject();
            dbHelper.AddParameter("@nVchtype",FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
    
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // Results are read as in the other actions: retCode from the return value, errMessage
            // from the @ErrorMessage output.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_CommissionSettle", out result);
            defaultRetData.errMessage = result.GetValue<string>("@ErrorMessage", "");

            return defaultRetData;
        }

        #endregion
    }
}
