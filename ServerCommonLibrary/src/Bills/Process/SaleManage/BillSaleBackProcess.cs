/*
 * Handles sales-return bills by turning each lifecycle request from BillBaseProcess into stored
 * procedure calls on the shared dbHelper. Every override except CheckBill first runs the base
 * implementation. It then queues a mode letter and the bill's XML fragments as parameters,
 * executes one procedure, and copies the return value and @ErrorMessage output into the base
 * result. Save, update and delete share one procedure, told apart by mode N, M or D, and the
 * audit-stage variants use two other procedures. Auditing, un-auditing and rejecting call
 * P_Jxc_Audit only when the first call returned a positive code, while SaveDraft sends a reduced
 * parameter set to a draft procedure.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System;
namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// 销售退货单处理模块
    /// </summary>
    public class BillSaleBackProcess : BillBaseProcess
    {
        /// <summary>
        /// 构造销售退货单对象
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ABillProcessParams"></param>
        public BillSaleBackProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        #region 检查单据数据是否合法

        /// <summary>
        /// 检查单据数据是否合法
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData retData = new DefaultRetData();

            // Validation runs against the helper passed in, not the instance field, and the
            // returned hash collects every message found for the sales-return bill.
            IHashObject errMessage = BillCheckFunc.CheckBillSaleBack(dbHelper, FBillProcessParams);

            // Any message in the hash marks the bill invalid, so retCode becomes -10 and the hash
            // goes back unchanged in rethash for the caller to display. With no messages, the
            // freshly constructed result is returned untouched.
            if (HasErrMsg(errMessage))
            {
                retData.retCode = -10;
                retData.rethash = errMessage;
            }

            return retData;
        }

        #endregion

        #region 单据保存、修改、删除操作（不进行审核）


        /// <summary>
        /// 保存
        /// </summary>
        public override DefaultRetData SaveBill()
        {

            // The base save runs first and its result object is reused. The procedure's outcome
            // below replaces its retCode and errMessage, while any other fields the base set pass
            // through.
            DefaultRetData retData = base.SaveBill();

            IHashObject keyValues = new HashObject();

            // Mode N tells P_Bill_Save_SaleBack to insert, and Update and Delete send M and D to
            // the same procedure with the same parameter list. A change to the parameter set
            // therefore has to be made in all three methods.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            // The quantity, stock and serial-number XML are sent with the title and detail XML, so
            // the procedure receives every part of the bill in a single call.
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // @ErrorMessage starts empty and is declared input-output so the procedure can write
            // its message back, and it is read from keyValues after the call.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The procedure's return value becomes retCode directly, and keyValues is replaced by
            // the output parameters the helper hands back.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleBack", out keyValues);
            // If the output map has no @ErrorMessage entry, errMessage becomes an empty string.
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");


            return retData;
        }

        /// <summary>
        /// 修改
        /// </summary>
        public override DefaultRetData Update()
        {

            // Same flow as SaveBill with mode M: the base update result is reused and its code and
            // message are overwritten.
            DefaultRetData retData = base.Update();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");


            return retData;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public override DefaultRetData Delete()
        {

            // Delete still sends every XML fragment, and mode D selects removal inside the
            // procedure.
            DefaultRetData retData = base.Delete();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");


            return retData;
        }
        #endregion

        #region 单据保存、修改、删除操作（进行审核）

        /// <summary>
        /// 保存单据
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            // This audit-stage save uses the same parameters as SaveBill but runs them against
            // P_Bill_UnAudit_SaleBack with mode N.
            DefaultRetData retData = base.SaveAuditBill();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            return retData;
        }

        /// <summary>
        /// 修改单据
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            // This sends mode M to the audit-stage procedure and otherwise mirrors Update.
            DefaultRetData retData = base.UpdateAudit();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            return retData;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            // This sends mode D to the audit-stage procedure and otherwise mirrors Delete.
            DefaultRetData retData = base.DeleteAudit();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            return retData;
        }

        #endregion

        #region 单据审核或反审核取得或计算出单据状态值

        /// <summary>
        /// 审核单据
        /// </summary>
        public override DefaultRetData Auditing()
        {
            // The base audit runs first, then P_Bill_Audit_SaleBack writes the bill, and the audit
            // record is logged only after that.
            DefaultRetData retData = base.Auditing();

            IHashObject keyValues = new HashObject();

            // Unlike the save paths, the audit procedure receives no @SNXML parameter.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            // Only a strictly positive return from the bill procedure leads to the P_Jxc_Audit
            // call. Zero or a negative code skips it and is returned with the procedure's own
            // message, so a return of 0 ends here with retCode 0.
            if (retData.retCode > 0)
            {
                // Mode A marks this call as an approval, while UnAuditing and ReAuditing send U
                // and R with otherwise identical parameters. This second batch is built only after
                // the first procedure has returned.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date is the server's local current date, formatted as four-digit year,
                // two-digit month and two-digit day joined by hyphens. The time of day is dropped.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                // AuditOpinion is passed as the audit message text.
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative result counts as failure, in which case retCode -8286 and a
                // fixed message replace the bill procedure's result, even though that first
                // procedure has already run. A result of zero passes through as success.
                if (result < 0)
                {
                    retData.retCode = -8286;
                    retData.errMessage = "单据审核失败。";
                    return retData;
                }
            }

            return retData;
        }

        /// <summary>
        /// 保存并审核单据
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            // This saves and audits in one step with the same parameters as Auditing but makes no
            // follow-up P_Jxc_Audit call. The procedure's return value and message are returned
            // directly.
            DefaultRetData retData = base.SaveAndAudit();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            return retData;
        }

        /// <summary>
        /// 反审核单据
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            // Un-auditing reuses P_Bill_Audit_SaleBack with mode D and then records the reversal
            // through P_Jxc_Audit.
            DefaultRetData retData = base.UnAuditing();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            // This is the same gate as in Auditing: only a positive code from the bill procedure
            // leads to the log call.
            if (retData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative log result overrides the code with -8236 and a fixed un-audit failure
                // message. Zero counts as success and keeps the bill procedure's result.
                if (result < 0)
                {
                    retData.retCode = -8236;
                    retData.errMessage = "单据反审核失败。";
                    return retData;
                }
            }


            return retData;
        }


        /// <summary>
        /// 驳回单据
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            // Rejection follows the same two-step flow as UnAuditing, including mode D on the bill
            // procedure. Only the P_Jxc_Audit mode R and the failure message differ.
            DefaultRetData retData = base.ReAuditing();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            if (retData.retCode > 0)
            {

                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // This failure uses the same code, -8236, as UnAuditing, so callers can tell the
                // two apart only by the message text.
                if (result < 0)
                {
                    retData.retCode = -8236;
                    retData.errMessage = "单据驳回失败。";
                    return retData;
                }
            }
            return retData;
        }

        #endregion


        #region 草稿单据保存

        /// <summary>
        /// 保存单据
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            // Drafts pass the bill type instead of a mode letter and send only the title, detail
            // and serial-number XML. The settlement, quantity and stock XML are not sent.
            DefaultRetData retData = base.SaveDraft();

            IHashObject keyValues = new HashObject();

            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // P_Bill_Draft_SaleBack's return value and @ErrorMessage output are copied into the
            // base draft result, just as in the other save paths.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_SaleBack", out keyValues);
            retData.errMessage = keyValues.GetValue("@ErrorMessage", "");

            return retData;

        }

        #endregion
    }
}
