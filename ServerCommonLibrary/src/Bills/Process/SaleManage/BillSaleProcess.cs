/*
 * Carries out each sales-bill operation by first running the matching base-class step, then
 * passing keys and XML sections from FBillProcessParams to a stored procedure through the shared
 * dbHelper. Plain save, update and delete call P_Bill_Save_Sale, and the audited-bill variants
 * call P_Bill_UnAudit_Sale. Auditing, save-and-audit, un-auditing and rejection call
 * P_Bill_Audit_Sale, and drafts call P_Bill_Draft_Sale. Operations that share a procedure differ
 * only in the @cMode letter they pass. Auditing, un-auditing and rejection also call P_Jxc_Audit,
 * but only when the first procedure returned a positive code. Each method returns the procedure's
 * return value as retCode and its @ErrorMessage output as errMessage.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// 销售单据处理类
    /// </summary>
    public class BillSaleProcess : BillBaseProcess
    {
        /// <summary>
        /// Passes both arguments straight to the base class; the sales-specific behaviour is in the
        /// overrides below.
        /// </summary>
        public BillSaleProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        { 
        }

        /// <summary>
        /// 进销存单据检测
        /// </summary>
        /// <returns>成功、失败与否.>0:键值,<0.失败</returns>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // When validation finds nothing, this fresh result is returned unchanged, so success
            // here means whatever retCode DefaultRetData starts with.
            DefaultRetData retData = new DefaultRetData();
            // Validation runs against the dbHelper passed in, not the instance's own helper, and
            // returns its findings as a hash that HasErrMsg inspects.
            IHashObject tempHash = BillCheckFunc.CheckBillSale(dbHelper, FBillProcessParams);
            if (HasErrMsg(tempHash))
            {
                // Any reported error becomes retCode -10, and the whole hash of findings is handed
                // back so the caller receives the findings themselves.
                retData.retCode = -10;
                retData.rethash = tempHash;
            }

            return retData;
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <returns>操作结果.>0:键值,<0.失败</returns>
        public override DefaultRetData SaveBill()
        {
            // The base step runs first and its result object is reused; retCode and errMessage are
            // overwritten below, so only other fields it sets reach the caller.
            DefaultRetData saveBillRetData = base.SaveBill();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "N");
            // All parameters must be added before the execute call; P_Bill_Save_Sale gets mode N
            // here, M from Update and D from Delete, with the rest of the list identical.
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // @ErrorMessage goes in empty and is read back after the call, carrying the
            // procedure's message out.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value replaces retCode outright, and retValue is filled with
            // the output parameters by name.
            saveBillRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Sale",  out retValue);
            // If no @ErrorMessage value comes back, an empty string is stored rather than null.
            saveBillRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

            return saveBillRetData;
        }


        /// <summary>
        /// 更新单据
        /// </summary>
        /// <returns>操作结果.>0:键值,<0.失败</returns>
        public override DefaultRetData Update()
        {
            // Same parameter list as SaveBill with mode M; the result object from base.Update is
            // reused, with its code and message replaced.
            DefaultRetData updateRetData = base.Update();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // P_Bill_Save_Sale is shared with SaveBill and Delete, so a parameter added for it
            // must be added in all three methods.
            updateRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Sale", out retValue);
            updateRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

            return updateRetData;
        }


        /// <summary>
        /// 删除单据
        /// </summary>
        /// <returns>操作结果.>0:删除的明细条数,<0.失败</returns>
        public override DefaultRetData Delete()
        {
            // Delete still sends every XML section along with mode D; the procedure receives the
            // same list as for saving.
            DefaultRetData deleteRetData = base.Delete();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The return value is passed through as retCode without further checks, so a negative
            // code from the procedure reaches the caller as is.
            deleteRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Sale", out retValue);
            deleteRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

            return deleteRetData;
        }

        /// <summary>
        /// 保存、审核单据
        /// </summary>
        /// <returns>操作结果.>0:单据键值,<0.失败</returns>
        public override DefaultRetData SaveAuditBill()
        {
            // Audited bills go through P_Bill_UnAudit_Sale rather than the plain save procedure,
            // still with mode N and the full parameter list including @SNXML.
            DefaultRetData saveAuditRetData = base.SaveAuditBill();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            saveAuditRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Sale", out retValue);
            saveAuditRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

            return saveAuditRetData;
        }


        /// <summary>
        /// 更新已审核的单据
        /// </summary>
        /// <returns>操作结果.>0:单据键值,<0.失败</returns>
        public override DefaultRetData UpdateAudit()
        {
            // Mode M against P_Bill_UnAudit_Sale; apart from the letter, the parameters match
            // SaveAuditBill and DeleteAudit.
            DefaultRetData updateAuditRetData = base.UpdateAudit();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            updateAuditRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Sale", out retValue);
            updateAuditRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

            return updateAuditRetData;
        }

        /// <summary>
        /// 删除已审核的单据
        /// </summary>
        /// <returns>操作结果.>0:键值,<0.失败</returns>
        public override DefaultRetData DeleteAudit()
        {
            // Mode D against P_Bill_UnAudit_Sale, pairing with SaveAuditBill (N) and UpdateAudit
            // (M).
            DefaultRetData deleteAuditRetData = base.DeleteAudit();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // No follow-up log call is made here, unlike Auditing and UnAuditing.
            deleteAuditRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Sale", out retValue);
            deleteAuditRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

            return deleteAuditRetData;
        }


        /// <summary>
        /// 审核未审核的单据!!不支持与库存比较
        /// </summary>
        /// <returns>操作结果.>0:键值,<0.失败</returns>
        public override DefaultRetData Auditing()
        {
            // Two procedures run in order: P_Bill_Audit_Sale with mode N, then, only on a positive
            // code, P_Jxc_Audit with mode A.
            DefaultRetData auditingRetData = base.Auditing();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            // No @SNXML parameter is passed in this call, unlike the save and audited-bill calls.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            auditingRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Sale", out retValue);
            auditingRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
            // Only a positive code counts as success; zero or a negative code skips the
            // P_Jxc_Audit call and is returned exactly as the procedure gave it.
            if (auditingRetData.retCode > 0)
            {
                // A new parameter set is built for P_Jxc_Audit from the bill type, operator id,
                // today's date and the audit opinion, without any XML section.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date is taken from the server's local clock as text with a four-digit year
                // and zero-padded month and day.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // Trace: P_Bill_Audit_Sale returns 5, P_Jxc_Audit returns -1, so the caller
                    // gets -8286 with a fixed message instead of 5, although the first procedure
                    // has already run.
                    auditingRetData.retCode = -8286;
                    auditingRetData.errMessage = "单据审核失败。";
                    return auditingRetData;
                }
            }

            return auditingRetData;
        }


        /// <summary>
        /// 保存并审核未审核的单据!!不支持与库存比较
        /// </summary>
        /// <returns>操作结果.>0:键值,<0.失败</returns>
        public override DefaultRetData SaveAndAudit()
        {
            // Unlike Auditing, this calls P_Bill_Audit_Sale with mode N but never runs P_Jxc_Audit
            // afterwards.
            DefaultRetData saveAndaAuditRetData = base.SaveAndAudit();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // As in the other P_Bill_Audit_Sale calls, no @SNXML is sent, and the return value
            // becomes retCode unchanged.
            saveAndaAuditRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Sale", out retValue);
            saveAndaAuditRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

            return saveAndaAuditRetData;
        }


        /// <summary>
        /// 反审核已审核的单据
        /// </summary>
        /// <returns>操作结果.>0:键值,<0.失败</returns>
        public override DefaultRetData UnAuditing()
        {
            // P_Bill_Audit_Sale runs with mode D, then P_Jxc_Audit runs with mode U when that
            // returns a positive code.
            DefaultRetData unAuditingRetData = base.UnAuditing();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            unAuditingRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Sale", out retValue);
            unAuditingRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
            // The P_Jxc_Audit call runs only after a positive code from the first procedure;
            // otherwise that code is returned as is.
            if (unAuditingRetData.retCode > 0)
            {
                // Letter U distinguishes this P_Jxc_Audit call from Auditing's A and ReAuditing's
                // R; the other parameters are identical.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // A negative result from P_Jxc_Audit replaces the positive code with -8236 and
                    // a fixed message; the first procedure's work is not reversed here.
                    unAuditingRetData.retCode = -8236;
                    unAuditingRetData.errMessage = "单据反审核失败。";
                    return unAuditingRetData;
                }
            }

            return unAuditingRetData;
        }

        /// <summary>
        /// 整单驳回已审核的单据
        /// </summary>
        /// <returns>操作结果.>0:单据键值,<0.失败</returns>
        public override DefaultRetData ReAuditing()
        {
            // Sends the same P_Bill_Audit_Sale call as UnAuditing, mode D; only the P_Jxc_Audit
            // letter R and the failure message differ.
            DefaultRetData reAuditingRetData = base.ReAuditing();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@dTotalZero", FBillProcessParams.TotalZero);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            reAuditingRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Sale", out retValue);
            reAuditingRetData.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
            if (reAuditingRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // Uses the same -8236 code as UnAuditing, so callers tell the two failures
                    // apart only by errMessage.
                    reAuditingRetData.retCode = -8236;
                    reAuditingRetData.errMessage = "单据驳回失败。";
                    return reAuditingRetData;
                }
            }

            return reAuditingRetData;
        }

        /// <summary>
        /// 保存草稿
        /// </summary>
        /// <returns>操作结果.>0:键值,<0.失败</returns>
        public override DefaultRetData SaveDraft()
        {
            // Drafts use a smaller parameter list: bill type and key, header, detail and
            // serial-number XML, with no mode letter, totals or stock sections.
            DefaultRetData saveDraftRetData = base.SaveDraft();

            //设置存储过程参数
            IHashObject retValue = new HashObject();
            //查询参数
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // P_Bill_Draft_Sale's return value and @ErrorMessage are handled as in SaveBill.
            saveDraftRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Sale", out retValue);
            saveDraftRetData.errMessage = retValue.GetValue<string>("@ErrorMessage","");

            return saveDraftRetData;
        }
    }
}
