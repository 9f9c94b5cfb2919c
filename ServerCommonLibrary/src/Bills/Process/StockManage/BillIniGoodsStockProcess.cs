/*
 * Handles inventory-initialization bills by pairing each base-class lifecycle hook with one or two
 * stored-procedure calls. Save, update and delete send title, detail, stock and serial-number XML
 * to P_Bill_Save_IniBill under a mode letter. The audited save variants send the same set to
 * P_Bill_UnAudit_IniBill. Auditing, SaveAndAudit, UnAuditing and ReAuditing send everything except
 * serial XML to P_Bill_Audit_IniBill, and three of them then record the action through P_Jxc_Audit
 * when that call returns a positive value. Every override except CheckBill calls its base method
 * first and then overwrites retCode and errMessage on the result it got back.
 */
using Galbenia.Web.Script;
using System;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Bills;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 库存初始化单保存处理实现类
    /// </summary>
    public class BillIniGoodsStockProcess : BillBaseProcess
    {
        /// <summary>
        /// Declares no state of its own; dbHelper and FBillProcessParams used below come from
        /// BillBaseProcess.
        /// </summary>
        public BillIniGoodsStockProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// The base check is not called. The result keeps its defaults when CheckBillIniGoodsStock
        /// reports nothing; on any message, retCode becomes -10, the value of
        /// TBillReturnCode.ErrCheckBillFail, and the messages go back in rethash.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            var result = new DefaultRetData();
            IHashObject errMsg = BillCheckFunc.CheckBillIniGoodsStock(dbHelper, FBillProcessParams);
            if (HasErrMsg(errMsg))
            {
                result.retCode = -10;
                result.rethash = errMsg;
            }
            return result;
        }

        public override DefaultRetData SaveBill()
        {
            // Only retCode and errMessage of the base result are replaced: the procedure's return
            // value becomes retCode, and its @ErrorMessage output becomes errMessage, with an
            // empty string as the fallback passed to GetValue.
            var result = base.SaveBill();
            IHashObject errMsg = new HashObject();
            // Mode "N" here, "M" in Update and "D" in Delete is the only difference among the
            // three P_Bill_Save_IniBill calls; all six parameters are added before the execute
            // call.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // The message parameter is input-output so the procedure can write its text back; it
            // is sent as an empty string.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Update()
        {
            var result = base.Update();
            IHashObject errMsg = new HashObject();

            // Same six parameters and procedure as SaveBill, with mode "M".
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Delete()
        {
            var result = base.Delete();
            IHashObject errMsg = new HashObject();

            // All four XML payloads are still passed on delete, under mode "D".
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData SaveAuditBill()
        {
            var result = base.SaveAuditBill();
            IHashObject errMsg = new HashObject();

            // SaveAuditBill, UpdateAudit and DeleteAudit mirror SaveBill, Update and Delete, using
            // the same N/M/D letters and the same six parameters, but they call
            // P_Bill_UnAudit_IniBill.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData UpdateAudit()
        {
            var result = base.UpdateAudit();
            IHashObject errMsg = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData DeleteAudit()
        {
            var result = base.DeleteAudit();
            IHashObject errMsg = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Auditing()
        {
            var result = base.Auditing();
            IHashObject errMsg = new HashObject();

            // First step of two: P_Bill_Audit_IniBill with mode "N" and no @SNXML. A return of 0
            // or below skips the audit record and is passed back with that procedure's message.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");

            // For example, if the first call returns 5, P_Jxc_Audit runs with mode "A". If it
            // returns -1, retCode becomes -8286, TBillReturnCode.ErrAuditFail, and the message is
            // replaced; if it returns 0 or more, retCode stays 5.
            if (result.retCode>0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The audit date is the server's current local date formatted as yyyy-MM-dd, not a
                // value taken from the bill parameters.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int returnValue = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (returnValue < 0)
                {
                    result.retCode = -8286;
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }

            return result;
        }

        public override DefaultRetData SaveAndAudit()
        {
            var result = base.SaveAndAudit();
            IHashObject errMsg = new HashObject();

            // Makes the same P_Bill_Audit_IniBill call that Auditing makes first, but writes no
            // P_Jxc_Audit record, so the result is exactly that procedure's return and message.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData UnAuditing()
        {
            var result = base.UnAuditing();
            IHashObject errMsg = new HashObject();

            // Unaudit sends mode "D" to P_Bill_Audit_IniBill and, only on a positive return,
            // records mode "U" through P_Jxc_Audit.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");

            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int returnValue = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (returnValue < 0)
                {
                    // -8236 is TBillReturnCode.ErrUnAuditFail; ReAuditing returns the same code,
                    // so callers can tell the two apart only by the message text.
                    result.retCode = -8236;
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }

            return result;
        }

        public override DefaultRetData ReAuditing()
        {
            var result = base.ReAuditing();
            IHashObject errMsg = new HashObject();

            // Reject follows the UnAuditing path exactly, mode "D" and then the same P_Jxc_Audit
            // parameters, except that the record mode is "R".
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniBill", out errMsg);
            result.errMessage = errMsg.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int returnValue = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (returnValue < 0)
                {
                    result.retCode = -8236;
                    result.errMessage = "单据驳回失败。";
                    return result;
                }
            }
            return result;
        }



    }
}
