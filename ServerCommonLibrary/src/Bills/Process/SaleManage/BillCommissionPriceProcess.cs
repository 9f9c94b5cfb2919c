/*
 * Persists and audits commission-price bills by passing the process parameters to stored
 * procedures through the inherited dbHelper. Each override first runs the matching base-class
 * method. It then binds the bill code, the title, detail and commission XML and an input/output
 * @ErrorMessage, runs one procedure, and overwrites retCode and errMessage on the base result with
 * what the database returns. A one-letter @cMode (N, M or D) is passed to the procedure alongside
 * the XML. Auditing, UnAuditing and ReAuditing make a second call, to P_Jxc_Audit, only when the
 * first call returned a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// Each override reuses the result object of its base method and fills its return fields from a
    /// stored procedure call.
    /// </summary>
    public class BillCommissionPriceProcess : BillBaseProcess
    {
        /// <summary>
        /// Hands the helper and the bill parameters straight to the base class; dbHelper and
        /// FBillProcessParams, used by every override below, are not declared here and so come from
        /// the base.
        /// </summary>
        public BillCommissionPriceProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
 
        }

        /// <summary>
        /// Validation runs through BillCheckFunc.CheckBillCommissionPrice with the helper passed in
        /// as an argument, not the inherited one. When the returned hash holds an error message,
        /// the result carries retCode -10 and that hash. Otherwise a fresh DefaultRetData with its
        /// default values is returned and the hash is dropped.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData lRetData = new DefaultRetData();
            IHashObject lretHash = BillCheckFunc.CheckBillCommissionPrice(dbHelper, FBillProcessParams);
            if (HasErrMsg(lretHash))
            {
                lRetData.retCode = -10;
                lRetData.rethash = lretHash;
                return lRetData;
            }

            return lRetData;
        }

        public override DefaultRetData SaveBill()
        {
            // The base call runs before any parameter is bound and its result object is returned.
            // Fields it set other than retCode and errMessage reach the caller unchanged, while
            // those two are overwritten below.
            DefaultRetData lret = base.SaveBill();
            // Placeholder only: the out argument of the execute call replaces this object.
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            // Bound as input/output with an empty start value so the procedure can write its error
            // text back; the text is read from the returned hash after execution.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode directly; the Auditing methods in this
            // class treat a value above zero as success.
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionPrice", out lretHash);
            // The empty-string default covers a hash with no @ErrorMessage entry.
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");
            
            return lret;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData lret = base.Update();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData lret = base.Delete();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData lret = base.SaveAuditBill();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        /// <summary>
        /// Mode "M" against P_Bill_UnAudit_CommissionPrice.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData lret = base.UpdateAudit();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        /// <summary>
        /// Mode "D" against P_Bill_UnAudit_CommissionPrice.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData lret = base.DeleteAudit();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        public override DefaultRetData Auditing()
        {
            DefaultRetData lret = base.Auditing();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");
           
            // A zero or negative code skips P_Jxc_Audit and returns that code together with the
            // first procedure's error text.
            if (lret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Taken from the server's local clock as year-month-day with no time part.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int lavret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative P_Jxc_Audit result counts as failure. In that case retCode
                // becomes -8286 and errMessage is replaced, so the first procedure's text is lost.
                // Zero or positive leaves the first procedure's result in place.
                if (lavret < 0)
                {
                    lret.retCode = -8286;
                    lret.errMessage = "单据审核失败。";
                    return lret;
                }
            }

            return lret;
        }

        /// <summary>
        /// Makes the same call as the first step of Auditing, mode "N" to
        /// P_Bill_Audit_CommissionPrice, but writes no P_Jxc_Audit entry afterwards.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData lret = base.SaveAndAudit();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        /// <summary>
        /// Sends mode "D" to P_Bill_Audit_CommissionPrice, then, on a positive code, writes a
        /// P_Jxc_Audit entry with mode "U".
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData lret = base.UnAuditing();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");            
            
            if (lret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int lavret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result replaces the outcome with retCode -8236 and the unaudit
                // failure text.
                if (lavret < 0)
                {
                    lret.retCode = -8236;
                    lret.errMessage = "单据反审核失败。";
                    return lret;
                }
            }

            return lret;
        }

        /// <summary>
        /// Its first call matches UnAuditing (mode "D" to P_Bill_Audit_CommissionPrice); only the
        /// P_Jxc_Audit mode "R" and the failure text differ.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData lret = base.ReAuditing();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");
           
            if (lret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int lavret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (lavret < 0)
                {
                    // -8236 is also UnAuditing's failure code, so only errMessage tells the two
                    // apart.
                    lret.retCode = -8236;
                    lret.errMessage = "单据驳回失败。";
                    return lret;
                }
            }

            return lret;
        }

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData lret = base.SaveDraft();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_CommissionPrice", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");
            
            return lret;
        }      
    }
}
