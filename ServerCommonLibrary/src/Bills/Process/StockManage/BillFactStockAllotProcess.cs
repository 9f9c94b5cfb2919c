/*
 * Runs one bill through check, save, edit, delete, audit, unaudit, reject and draft by mapping
 * each overridden base operation to a stored procedure. Every call passes the voucher code, header
 * XML and detail XML from the inherited FBillProcessParams, and some operations also pass
 * StocksXml and SerialNoDetailXml. All six save, edit and delete calls (plain and audited) send
 * both extra payloads, the audit family sends StocksXml alone, and the draft call sends
 * SerialNoDetailXml alone. Each override starts from the base method's result and replaces its
 * retCode and errMessage with the procedure's outcome. Audit, unaudit and reject chain a
 * P_Jxc_Audit call after a positive first result.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 实收入库调拨单 处理流程对象 
    /// </summary>
    public class BillFactStockAllotProcess : BillBaseProcess
    {
        /// <summary>
        /// Nothing is kept here; the base class receives the helper and the parameter bundle that
        /// the overrides read back as dbHelper and FBillProcessParams.
        /// </summary>
        public BillFactStockAllotProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// 单据检查操作
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // The dbHelper argument shadows the inherited field for this method. A default result
            // comes back untouched when the check finds no errors.
            DefaultRetData defaultRetData = new DefaultRetData();


            // Once HasErrMsg reports an error, every message from the check is returned in rethash
            // under ErrCheckBillFail rather than being joined into errMessage.
            IHashObject checkMsg = BillCheckFunc.CheckBillFactStockAllot(dbHelper, FBillProcessParams);
            if (HasErrMsg(checkMsg))
            {
                defaultRetData.retCode = (int)TBillReturnCode.ErrCheckBillFail;
                defaultRetData.rethash = checkMsg;
            }


            return defaultRetData;
        }

        /// <summary>
        /// 保存暂存
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // Only the base result object is reused; its retCode and errMessage give way to the
            // procedure's return value and output text.
            DefaultRetData defaultRetData = base.SaveBill();

            // Replaced by the out argument of the execute call, so this instance is never read.
            IHashObject outExecParamMsg = new HashObject();
            // Mode N separates this call from Update (M) and Delete (D); all three pass the same
            // parameter list to P_Bill_Save_FactStockAllot.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // The stock XML and serial-number XML travel as two extra payloads next to the header
            // and detail XML, each bound under its own parameter name.
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // @ErrorMessage is sent empty as an input-output parameter. Its returned text is read
            // from the output map after the call and defaults to empty if absent.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // Whatever integer the procedure returns is taken as retCode unchanged.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 修改暂存单据
        /// </summary>
        public override DefaultRetData Update()
        {
            // Same parameters and procedure as SaveBill, with mode M.
            DefaultRetData defaultRetData = base.Update();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 删除暂存单据
        /// </summary>
        public override DefaultRetData Delete()
        {
            // Mode D still carries all four XML payloads, so the procedure sees the full bill when
            // deleting.
            DefaultRetData defaultRetData = base.Delete();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 保存审核单据
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            // Audited saves go to P_Bill_UnAudit_FactStockAllot; UpdateAudit and DeleteAudit call
            // it too with M and D, and all three keep the serial-number XML.
            DefaultRetData defaultRetData = base.SaveAuditBill();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 修改审核单据
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            // Mode M on the audited-save procedure.
            DefaultRetData defaultRetData = base.UpdateAudit();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 删除审核单据
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            // Mode D on the same procedure as the two methods above.
            DefaultRetData defaultRetData = base.DeleteAudit();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        public override DefaultRetData Auditing()
        {
            // First P_Bill_Audit_FactStockAllot runs in mode N. Then, only on a positive return,
            // P_Jxc_Audit runs in mode A with type, operator, date and opinion.
            DefaultRetData defaultRetData = base.Auditing();

            IHashObject stockMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // The audit call sends StocksXml but no @SNXML parameter, unlike the save procedures.
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_FactStockAllot", out stockMsg);
            defaultRetData.errMessage = stockMsg.GetValue("@ErrorMessage", "");

            // A return of zero or less ends the method with the procedure's own code and text.
            // Example: 2 from the procedure and -1 from P_Jxc_Audit yields ErrAuditFail; 2 and
            // then 0 keeps retCode 2.
            if (defaultRetData.retCode > 0)
            {
                // The second call sends no XML; it identifies the bill by code and type and adds
                // the operator, the date and the opinion.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Today's date from the server's local clock, formatted year-month-day without
                // time; the bill's own date is not used.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // Only a negative return counts as failure; any other value keeps the first call's
                // result.
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    // The procedure's message is dropped in favour of a fixed text, and the work
                    // of the first call is not undone in this method.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrAuditFail;
                    defaultRetData.errMessage = "单据审核失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;
        }

        /// <summary>
        /// 暂存单据并审核单据
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            // Same procedure and mode as Auditing's first step, but without the P_Jxc_Audit
            // follow-up, so operator, date and opinion are never passed.
            DefaultRetData defaultRetData = base.SaveAndAudit();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// 反审核单据
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            // Mode D on the audit procedure, followed by P_Jxc_Audit in mode U when the first call
            // returns above zero.
            DefaultRetData defaultRetData = base.UnAuditing();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            // Zero or negative returns skip P_Jxc_Audit and come back as the procedure reported
            // them.
            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    // A negative P_Jxc_Audit result becomes ErrUnAuditFail with a fixed message.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据反审核失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;
        }

        /// <summary>
        /// 驳回单据
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            // Identical first step to UnAuditing; the reject path differs only in P_Jxc_Audit's
            // mode R and its failure text.
            DefaultRetData defaultRetData = base.ReAuditing();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            if (defaultRetData.retCode > 0)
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
                    // Shares ErrUnAuditFail with UnAuditing, so only errMessage distinguishes a
                    // failed reject.
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据驳回失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;
        }

        /// <summary>
        /// 暂存单据
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            // The draft procedure gets @nVchtype instead of an @cMode letter.
            DefaultRetData defaultRetData = base.SaveDraft();

            IHashObject outExecParamMsg = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // Serial-number XML is sent but stock XML is not, the reverse of the audit calls.
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The return value and @ErrorMessage output are copied to the result exactly as in the
            // other methods.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_FactStockAllot", out outExecParamMsg);
            defaultRetData.errMessage = outExecParamMsg.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }
    }
}
