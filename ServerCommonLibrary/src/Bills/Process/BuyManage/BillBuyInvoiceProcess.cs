/*
 * Carries out purchase-invoice storage and audit steps by binding values from FBillProcessParams
 * to the shared dbHelper and running one stored procedure per step. Every override except
 * CheckBill first calls its base method. It then adds the parameters, executes, and copies the
 * procedure's return value and @ErrorMessage into the DefaultRetData it got from the base. Save,
 * update and delete share P_Bill_Save_BuyInvoice, and SaveAuditBill, UpdateAudit and DeleteAudit
 * share P_Bill_UnAudit_BuyInvoice. The audit, save-and-audit, unaudit and rejection paths call
 * P_Bill_Audit_BuyInvoice. Auditing, UnAuditing and ReAuditing then run P_Jxc_Audit as a second
 * step, only when the first call returned a positive code, while CheckBill delegates to
 * BillCheckFunc instead of running a procedure itself.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    /// 采购业务进销存单据处理类
    /// </summary>
    public class BillBuyInvoiceProcess : BillBaseProcess
    {
        /// <summary>
        /// Processes purchase invoices; same flow as BillBuyProcess but the procedures take only
        /// the index and detail XML.
        /// </summary>
        public BillBuyInvoiceProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) :
            base(dbHelper, ABillProcessParams)
        {
        }

        #region 单据存储、审核、反审核基础处理

        /// <summary>
        /// Uses the invoice-specific check; an error in the hash sets ERR_CHECK_BILL_FAIL and
        /// returns the hash.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Starts with the default retCode and no hash, which is what the caller receives when
            // the check reports nothing.
            DefaultRetData defaultRetData = new DefaultRetData();

            // The dbHelper used here is the method's parameter, which hides the field of the same
            // name inside this method; FBillProcessParams supplies the invoice being checked.
            IHashObject hashTemp = BillCheckFunc.CheckBillBuyInvoice(dbHelper, FBillProcessParams);

            // Only HasErrMsg on the returned hash decides the outcome.
            if (HasErrMsg(hashTemp))
            {
                defaultRetData.retCode = (int)TBillReturnCode.ErrCheckBillFail;
                // This path sets no errMessage; the details travel only in rethash.
                defaultRetData.rethash = hashTemp;
            }

            return defaultRetData;
        }

        public override DefaultRetData SaveBill()
        {
            // base.SaveBill runs before any parameter is added; of the object it returns, retCode
            // and errMessage are overwritten after the procedure, while any other field it set is
            // kept.
            DefaultRetData defaultRetData = base.SaveBill();

            IHashObject hashTemp = new HashObject();

            // Mode letters N/M/D select insert, modify or delete in P_Bill_Save_BuyInvoice.
            dbHelper.AddParameter("@cMode", "N");                             // 增加模式 
            // VchCode is sent in all three modes; the mode letter, not the parameter list, tells
            // the procedure what to do.
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            // Bound as input/output and starting as an empty string, so the procedure can write
            // its message back into the same parameter.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");            // 错误信息

            // retCode is the procedure return value; above zero is treated as success elsewhere.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyInvoice", out hashTemp);
            // Read from the output hash under the parameter's own name; an absent value becomes an
            // empty string.
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        public override DefaultRetData Update()
        {
            // Identical to SaveBill apart from the mode letter; the same procedure applies the
            // change.
            DefaultRetData defaultRetData = base.Update();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "M");           // 修改模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;

        }

        public override DefaultRetData Delete()
        {
            // Even for deletion both XML blocks are bound, keeping the parameter list identical to
            // SaveBill and Update.
            DefaultRetData defaultRetData = base.Delete();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "D");           // 删除模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Calls P_Bill_UnAudit_BuyInvoice in mode "N"; UpdateAudit and DeleteAudit use the same
        /// procedure with "M" and "D".
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            // Follows the base-then-procedure pattern of SaveBill; only the procedure name differs
            // from it.
            DefaultRetData defaultRetData = base.SaveAuditBill();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "N");                             // 增加模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");            // 错误信息

            // Routed to the unaudit procedure rather than the save one; its return value and
            // message are passed through unchanged, with no follow-up call.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");


            return defaultRetData;
        }

        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData defaultRetData = base.UpdateAudit();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "M");           // 修改模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;

        }

        public override DefaultRetData DeleteAudit()
        {
            // Mode "D" on the unaudit procedure; the result is returned as the procedure gives it.
            DefaultRetData defaultRetData = base.DeleteAudit();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "D");           // 删除模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Two steps: audit the invoice, then write the "A" approval record only if the audit
        /// returned above zero.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData defaultRetData = base.Auditing();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "N");                              // 增加模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            // This posting call's return value decides whether the approval record follows.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            // Only a positive code leads to the record. If the audit returns 0 or -1, the record
            // is skipped and that code and message are returned. If the audit returns 1 and the
            // record returns 0, the result stays 1 with the audit's message, because only a
            // negative record code counts as failure.
            if (defaultRetData.retCode > 0)
            {
                // Parameters are rebuilt because the previous call's set is expected to be cleared
                // by dbHelper.
                dbHelper.AddParameter("@cMode", "A");
                // The record is keyed by VchCode together with VchType and names the operator and
                // the audit opinion; none of the XML is sent to this procedure.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date goes as text from the server's local clock, with four-digit year and
                // two-digit month and day, and the time of day dropped.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // This call returns only a value, with no output parameters, so a failed record
                // brings back no message from the procedure.
                int code = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                // A failed record leaves the invoice audited unless both calls share a
                // transaction; the caller sees ERR_BILL_AUDIT_FAIL.
                if (code < 0)
                {
                    // Both the code and the audit procedure's earlier message are replaced, so the
                    // caller sees only the fixed audit-failure text.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrAuditFail;
                    defaultRetData.errMessage = "单据审核失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;

        }

        /// <summary>
        /// Audits without writing an approval record.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData defaultRetData = base.SaveAndAudit();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "N");                              // 增加模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            // Returned as the procedure gives it; a zero or negative value is not converted into
            // an audit-failure code here.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Reverses the audit with mode "D", then records mode "U"; a failed record returns
        /// ERR_BILL_UNAUDIT_FAIL.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData defaultRetData = base.UnAuditing();

            IHashObject hashTemp = new HashObject();

            // Mode "D" on the audit procedure reverses the posting; the parameters otherwise match
            // Auditing's first call.
            dbHelper.AddParameter("@cMode", "D");                          // 反审核 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);     // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            // As in Auditing, only a positive code goes on to the record; otherwise the reversal's
            // own code and message are returned.
            if (defaultRetData.retCode > 0)
            {
                // "U" records an unaudit where Auditing records "A"; the other five record
                // parameters are bound the same way.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int code = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                if (code < 0)
                {
                    // The reversal's code and message are both replaced by the unaudit-failure
                    // code and fixed text.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据反审核失败。";
                    return defaultRetData;
                }

            }

            return defaultRetData;

        }

        /// <summary>
        /// Rejection: same reversal as UnAuditing, recorded with mode "R", and failure shares the
        /// unaudit error code.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData defaultRetData = base.ReAuditing();

            IHashObject hashTemp = new HashObject();

            // The reversal call matches UnAuditing's exactly, so a rejection undoes the posting in
            // the same way.
            dbHelper.AddParameter("@cMode", "D");                          // 反审核 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);             // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);   // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyInvoice", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            if (defaultRetData.retCode > 0)
            {
                // Only this letter, "R", separates a rejection record from an unaudit record.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // A negative return fails the rejection, while zero or above leaves the reversal's
                // code and message in place.
                int code = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                if (code < 0)
                {
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据驳回失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;

        }

        #endregion

    }
}
