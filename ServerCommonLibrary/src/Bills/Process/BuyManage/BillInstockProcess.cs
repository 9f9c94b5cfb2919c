/*
 * Routes each action on a stock-in bill to a stored procedure, binding the bill's header, detail,
 * payment, quantity, stock and serial-number XML from the process parameters held by the base
 * class. Each action override first calls the matching base method to get its result object, then
 * queues parameters on the shared dbHelper and overwrites retCode and errMessage with the
 * procedure's return value and its @ErrorMessage output. Save, update and delete share one
 * procedure and differ only in the @cMode letter N, M or D, and the audit-side variants repeat
 * that pattern against two other procedures. Auditing, UnAuditing and ReAuditing make a second
 * call to P_Jxc_Audit only when the first call returned a positive code. CheckBill stands apart
 * and picks a validation routine by the process mode given to the constructor.
 */
using Galbenia.Web.Script;
using System;
using System.Data;

using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    ///IE录单单据存储过程保存处理
    /// </summary>
    public class BillInstockProcess : BillBaseProcess
    {
        /// <summary>
        /// Read only by CheckBill, where it chooses which validation routine runs; none of the save
        /// or audit overrides look at it.
        /// </summary>
        TBillProcessMode processMode;
        /// <summary>
        /// The helper and parameters go to the base class, which exposes them as dbHelper and
        /// FBillProcessParams to every override below.
        /// </summary>
        public BillInstockProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams, TBillProcessMode processMode)
            : base(dbHelper, ABillProcessParams)
        {
            this.processMode = processMode;
        }

        /// <summary>
        /// Validates the bill with the helper passed in here, not necessarily the one given to the
        /// constructor, and reports failure through rethash rather than errMessage.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            var result = new DefaultRetData();
            IHashObject retHashObject;
            // In TurnBill mode the bill is checked as a conversion to a purchase bill; every other
            // mode uses the plain stock-in check.
            if (processMode == TBillProcessMode.TurnBill)
            {
                retHashObject = BillCheckFunc.CheckBillInstockValueToBuy(dbHelper, FBillProcessParams);
            }
            else
            {
                retHashObject = BillCheckFunc.CheckBillInstockValue(dbHelper, FBillProcessParams);
            }
            // Any error message in the returned hash marks the bill invalid: retCode becomes -10
            // and the whole hash is handed back so the caller can show each message.
            if (HasErrMsg(retHashObject))
            {
                result.retCode = -10;
                result.rethash = retHashObject;
                return result;
            }
            // With no error messages the result is returned as constructed, without touching
            // retCode.
            return result;
        }

        public override DefaultRetData SaveBill()
        {
            // The base result only supplies the object; its retCode and errMessage are replaced
            // below by the outcome of the procedure.
            DefaultRetData result = base.SaveBill();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // @ErrorMessage is bound as input-output starting empty so the procedure can write its
            // failure text back into the output hash read below.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode as it stands, so its sign decides
            // success for callers and for the audit chains further down.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Instock", out outputHashObject);
            // Falls back to an empty string when the output hash has no @ErrorMessage entry, so
            // errMessage is not left unset.
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData result = base.Update();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData result = base.Delete();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData result = base.SaveAuditBill();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData result = base.UpdateAudit();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData result = base.DeleteAudit();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Auditing()
        {
            DefaultRetData result = base.Auditing();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            // Unlike the save calls, @SNXML is not bound here, so the serial-number XML is not
            // passed to P_Bill_Audit_Instock.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            // A zero or negative code from the first call skips the second step and is returned
            // unchanged with the procedure's own message.
            if (result.retCode > 0)
            {
                // The second call binds a fresh parameter set, keyed by voucher type and operator,
                // instead of the bill XML.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The approval date is today's server clock date in yyyy-MM-dd form, not the login
                // date that TurnBill uses.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative P_Jxc_Audit result counts as failure; for example, a first-call
                // code of 5 followed by 0 here returns 5 with the first call's message.
                if (retCode < 0)
                {
                    // A failed second step replaces both the positive code and the message from
                    // the first call with this fixed code and text.
                    result.retCode = -8286;
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }
            return result;
        }

        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData result = base.SaveAndAudit();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData UnAuditing()
        {
            DefaultRetData result = base.UnAuditing();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (retCode < 0)
                {
                    // The same code, -8236, is used for a failed rejection in ReAuditing, so
                    // callers can tell the two apart only by errMessage.
                    result.retCode = -8236;
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Rejects a bill: the first call matches UnAuditing exactly, and only the P_Jxc_Audit mode
        /// differs, R instead of U.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData result = base.ReAuditing();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                // Same parameter set as the approval and reversal steps; only the mode letter
                // tells P_Jxc_Audit which action to record.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (retCode < 0)
                {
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
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Instock", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// Converts the stock-in bill into a purchase bill through P_Bill_InStockToBuy, passing
        /// header and detail XML along with period, operator and bill number instead of a mode
        /// letter.
        /// </summary>
        public override DefaultRetData TurnBill()
        {
            DefaultRetData result = base.TurnBill();
            IHashObject outputHashObject = new HashObject();
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // Uses the current user's login date rather than the clock date the audit steps use.
            dbHelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbHelper.AddParameter("@nPeriod", FBillProcessParams.Period);
            dbHelper.AddParameter("@szOperator", FBillProcessParams.OperatorId);
            dbHelper.AddParameter("@szNumber", FBillProcessParams.Number);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_InStockToBuy", out outputHashObject);
            result.errMessage = outputHashObject.GetValue<string>("@ErrorMessage", "");
            return result;
        }
    }
}
