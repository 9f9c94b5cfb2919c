/*
 * Runs a sales invoice through save, modify, delete, audit, un-audit and reject by passing its
 * code and its header and detail XML to stored procedures on the inherited DbHelper. Each override
 * calls its base method first and reuses the returned DefaultRetData. It fills retCode from the
 * procedure's return value and errMessage from the @ErrorMessage output. Plain and audited edits
 * go to P_Bill_Save_SaleInvoice and P_Bill_UnAudit_SaleInvoice respectively, with @cMode N, M or D
 * choosing new, modify or delete. Audit state changes call P_Bill_Audit_SaleInvoice and, when that
 * returns a positive code, log the step through P_Jxc_Audit.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;

// 销售开票单
namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// Holds no fields; the code, type, operator, opinion and both XML documents are all read from
    /// the inherited FBillProcessParams.
    /// </summary>
    public class BillSaleInvoiceProcess : BillBaseProcess
    {
        /// <summary>
        /// Hands both arguments to the base constructor unchanged.
        /// </summary>
        public BillSaleInvoiceProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) : base(dbHelper, ABillProcessParams) { }

        /// <summary>
        /// BillCheckFunc.CheckBillSaleInvoice does the checking against the dbHelper argument. Any
        /// error found by HasErrMsg gives retCode -10 and returns the whole hash in rethash.
        /// Otherwise, a fresh DefaultRetData with nothing set here is returned.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData dataRet = new DefaultRetData();
            IHashObject rethash = BillCheckFunc.CheckBillSaleInvoice(dbHelper, FBillProcessParams);
            if (this.HasErrMsg(rethash))
            {
                dataRet.retCode = -10;
                dataRet.rethash = rethash;
            }
            return dataRet;
        }
        /// <summary>
        /// Mode "N" on P_Bill_Save_SaleInvoice creates the invoice. The object from base.SaveBill
        /// is kept, but its code and message are overwritten by the procedure's results.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            DefaultRetData dataRet = base.SaveBill();
            IHashObject outputParams = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", base.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", base.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", base.FBillProcessParams.DetailXml);
            // Passed in empty so the procedure can return its error text; a missing output reads
            // back as "".
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleInvoice", out outputParams);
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

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleInvoice", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// Mode "D" on the same save procedure; both XML documents are sent even for a delete.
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

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleInvoice", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }

        /// <summary>
        /// Sends mode "N" to P_Bill_UnAudit_SaleInvoice. The next two methods repeat this call with
        /// modes "M" and "D", matching Update and Delete.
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
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleInvoice", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// Mode "M" against P_Bill_UnAudit_SaleInvoice, the counterpart of Update.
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

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleInvoice", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// Mode "D" against P_Bill_UnAudit_SaleInvoice, the counterpart of Delete.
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

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleInvoice", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }
        /// <summary>
        /// First runs P_Bill_Audit_SaleInvoice in mode "N". A positive return, such as 1, leads to
        /// a second call to P_Jxc_Audit in mode "A". A return of 0 or -1 is passed back directly,
        /// with the procedure's own message.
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
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleInvoice", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            if (dataRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", base.FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", base.FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", base.FBillProcessParams.OperatorId);
                // Today's date from the server clock as yyyy-MM-dd, without a time part.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", base.FBillProcessParams.AuditOpinion);
                int tmpint = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative P_Jxc_Audit result is a failure. It sets -8286 and the fixed
                // "bill audit failed" text in place of whatever the first procedure reported.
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
        /// Performs just the first step of Auditing, mode "N" on P_Bill_Audit_SaleInvoice, without
        /// any P_Jxc_Audit call.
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

            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleInvoice", out outputParams);
            dataRet.errMessage = outputParams.GetValue<string>("@ErrorMessage", "");
            return dataRet;
        }

        /// <summary>
        /// Calls the audit procedure in mode "D"; a positive result is then logged with P_Jxc_Audit
        /// in mode "U".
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
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleInvoice", out outputParams);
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
                // A negative result from the log call becomes -8236 with the "bill un-audit
                // failed" message.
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
        /// Shares its first step with UnAuditing (mode "D" on P_Bill_Audit_SaleInvoice), but logs
        /// with mode "R".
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
            dataRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleInvoice", out outputParams);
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
                // Returns the same -8236 as UnAuditing, so callers can only separate the two
                // failures by the "bill rejection failed" text.
                if (tmpint < 0)
                {
                    dataRet.retCode = -8236;
                    dataRet.errMessage = "单据驳回失败。";
                    return dataRet;
                }
            }
            return dataRet;
        }
    }
}
