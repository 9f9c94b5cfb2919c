/*
 * Runs the stock-out bill operations (check, save, update, delete, the audit variants and drafts)
 * by calling stored procedures through the database helper. Each override first calls the matching
 * base-class method. It then loads the helper with the bill number, appoint value and XML
 * fragments from FBillProcessParams, runs one of four bill procedures, and copies that procedure's
 * return value and @ErrorMessage output into the result. Auditing, UnAuditing and ReAuditing make
 * a second call to P_Jxc_Audit, but only once the first procedure returns a positive code. The
 * base call's outcome is never inspected, and the procedure's return value replaces its retCode.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 出库单类
    /// </summary>
    public class BillOutLibProcess : BillBaseProcess
    {
        /// <summary>
        /// Passes the helper and the bill parameters straight to the base class; the overrides
        /// below read FBillProcessParams rather than anything stored here.
        /// </summary>
        public BillOutLibProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// 单据验证
        /// </summary>
        /// <param name="dbHelper"></param>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Starts from a fresh result; when validation finds nothing it is returned unchanged,
            // so callers get whatever a new DefaultRetData holds.
            DefaultRetData ret = new DefaultRetData();
            // Validation goes through the dbHelper argument, not the instance helper the other
            // methods use, so the caller chooses which helper the checks run through.
            IHashObject retHash = BillCheckFunc.CheckBillOutLib(dbHelper, FBillProcessParams);

            #region "数据验证"

            // Only the presence of error messages in the returned hash decides failure; on success
            // the hash is discarded.
            if (HasErrMsg(retHash))
            {
                // -10 marks a validation failure, and the whole hash goes back in rethash so every
                // message reaches the caller.
                ret.retCode = -10;   //错误验证
                ret.rethash = retHash;
            }

            #endregion

            return ret;
        }

        /// <summary>
        /// 保存单据操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveBill()
        {
            // The base save runs first, and the procedure below runs whatever its result; the
            // procedure's return value and @ErrorMessage then overwrite ret.retCode and
            // ret.errMessage.
            DefaultRetData ret = base.SaveBill();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "N");
            // SaveBill, Update, Delete, SaveAuditBill, UpdateAudit and DeleteAudit all send this
            // same set of eight parameters, differing only in the @cMode letter; SaveBill passes
            // "N".
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // @ErrorMessage is sent as an empty input-output parameter so the procedure can write
            // a failure reason into it.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes the result code, and spRet receives the output
            // parameters; GetValue falls back to an empty string when @ErrorMessage is absent.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// 单据更新操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Update()
        {
            // Same flow as SaveBill against P_Bill_Save_OutLib, but with mode "M"; the base
            // update's return code is again overwritten by the procedure's.
            DefaultRetData ret = base.Update();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// 单据删除操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Delete()
        {
            // Delete sends mode "D" to the same save procedure, still passing the full title,
            // detail, out-quantity and stock XML rather than the bill number alone.
            DefaultRetData ret = base.Delete();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// 保存单据并提交审核操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAuditBill()
        {
            // Unlike SaveBill, the save-and-submit variants call P_Bill_UnAudit_OutLib, using the
            // same "N", "M" and "D" modes as the plain save, update and delete.
            DefaultRetData ret = base.SaveAuditBill();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// 更新单据并提交审核操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UpdateAudit()
        {
            // Mode "M" with P_Bill_UnAudit_OutLib; otherwise identical to Update.
            DefaultRetData ret = base.UpdateAudit();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// 删除单据并提交审核操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData DeleteAudit()
        {
            // Mode "D" with P_Bill_UnAudit_OutLib; otherwise identical to Delete.
            DefaultRetData ret = base.DeleteAudit();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Auditing()
        {
            // Auditing takes two steps: P_Bill_Audit_OutLib with mode "N" first, then the audit
            // record via P_Jxc_Audit only if that step succeeds.
            DefaultRetData ret = base.Auditing();
            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            // No @SNXML is sent here or in the other P_Bill_Audit_OutLib calls, so the
            // serial-number XML reaches only the P_Bill_Save_OutLib, P_Bill_UnAudit_OutLib and
            // P_Bill_Draft_OutLib calls.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            // A positive code is required to go on. A return of 1 proceeds to P_Jxc_Audit, while a
            // return of 0 or a negative code stops here with the first procedure's code and
            // message unchanged.
            if (ret.retCode > 0)
            {
                // The audit call uses its own parameter set. Here the mode is "A", in UnAuditing
                // "U" and in ReAuditing "R", plus bill type, operator id and the audit opinion.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Today's server-local date is sent as a yyyy-MM-dd string, with no time part.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int callRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative return counts as failure; zero is treated as success, and the
                // first procedure's code is kept.
                if (callRet < 0)
                {
                    // The fixed code and message replace what P_Bill_Audit_OutLib returned, so a
                    // caller sees -8286 even when the bill procedure reported, say, 1.
                    ret.retCode = -8286;
                    ret.errMessage = "单据审核失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 保存审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAndAudit()
        {
            // SaveAndAudit runs only P_Bill_Audit_OutLib with mode "N"; unlike Auditing, it writes
            // no P_Jxc_Audit record.
            DefaultRetData ret = base.SaveAndAudit();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// 反审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UnAuditing()
        {
            // Reversal calls P_Bill_Audit_OutLib with mode "D", then records the reversal with
            // P_Jxc_Audit in mode "U".
            DefaultRetData ret = base.UnAuditing();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            // Same positive-code gate as in Auditing: 0 or below returns the bill procedure's
            // result without an audit record.
            if (ret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int callRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (callRet < 0)
                {
                    // -8236 is shared with ReAuditing, so only errMessage tells a failed reversal
                    // from a failed rejection.
                    ret.retCode = -8236;
                    ret.errMessage = "单据反审核失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 单据驳回操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData ReAuditing()
        {
            // Rejection sends exactly the same P_Bill_Audit_OutLib call as UnAuditing; only the
            // P_Jxc_Audit mode "R" and the failure message differ.
            DefaultRetData ret = base.ReAuditing();
            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@nAppoint", FBillProcessParams.Appoint);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            if (ret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int callRet = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (callRet < 0)
                {
                    ret.retCode = -8236;
                    ret.errMessage = "单据驳回失败。";
                    return ret;
                }
            }
            return ret;

        }

        /// <summary>
        /// 保存草稿操作
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveDraft()
        {
            // Drafts go to P_Bill_Draft_OutLib with a smaller parameter set: bill type instead of
            // mode and appoint, and no out-quantity or stock XML, but the serial-number XML is
            // included.
            DefaultRetData ret = base.SaveDraft();

            IHashObject spRet = new HashObject();

            //设置入库参数
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // As elsewhere, the draft procedure's return value and @ErrorMessage output become the
            // result, replacing the base draft's code.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_OutLib", out spRet);

            //获取入库失败原因
            ret.errMessage = spRet.GetValue<string>("@ErrorMessage", "");

            return ret;
        }
    }
}
