/*
 * Runs the commission bill's lifecycle by passing the bill's XML payloads to stored procedures
 * through the shared dbHelper and reporting back in a DefaultRetData. Each operation first calls
 * the same-named base method and keeps its result object. It then adds a list of named parameters
 * and runs one procedure, whose return value becomes retCode and whose @ErrorMessage output
 * becomes errMessage. Save, update and delete go to P_Bill_Save_Commission, the audit-flow save
 * variants go to P_Bill_UnAudit_Commission, audit-related actions go to P_Bill_Audit_Commission,
 * and drafts go to P_Bill_Draft_Commission. Auditing, UnAuditing and ReAuditing also call
 * P_Jxc_Audit after a positive return, and a negative return from that call replaces the result
 * with a fixed error code and message.
 */
using System;
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;

namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// 零售单 3.0.
    /// </summary>
    public class BillCommissionProcess : BillBaseProcess
    {
        /// <summary>
        /// 零售单处理
        /// </summary>
        /// <param name="dbHelper">Db helper.</param>
        /// <param name="ABillProcessParams">Bill process parameters.</param>
        public BillCommissionProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) : base(dbHelper, ABillProcessParams)
        {
        }



        /// <summary>
        /// 检查单据.
        /// </summary>
        /// <returns>The bill.</returns>
        /// <param name="dbHelper">Db helper.</param>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Validation runs on the dbHelper passed in as an argument, not on the member the
            // other methods use. The result is a fresh DefaultRetData rather than a base-class
            // result, so a bill with no errors gets back an object holding only default values.
            var result = new DefaultRetData();
            var ret = BillCheckFunc.CheckBillCommission(dbHelper, FBillProcessParams);
            // When HasErrMsg finds an error in the hash returned by CheckBillCommission, -10 marks
            // the failed check. The whole hash is handed back in rethash instead of a single
            // errMessage string.
            if (HasErrMsg(ret))
            {
                result.retCode = -10;
                result.rethash = ret;
            }
            return result;
        }



        /// <summary>
        /// 保存单据.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData SaveBill()
        {
            // The base SaveBill runs first and its result object is reused. Its retCode and
            // errMessage are both overwritten below by the procedure's return value and
            // @ErrorMessage output.
            var result = base.SaveBill();

            // This empty hash is only a starting value, because the out argument of the execute
            // call below must assign errorHash.
            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            // Every value below is read straight from FBillProcessParams. Update, Delete and the
            // three audit-flow save variants send the same set: mode, voucher code, eight XML
            // blocks and the error output. Apart from the method name, only @cMode and the
            // procedure name tell these calls apart.
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            // @ErrorMessage is registered as input-output with an empty starting value. After the
            // procedure runs, the value read back under this same key from errorHash becomes
            // errMessage.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Commission", out errorHash);
            // The second argument of GetValue is the fallback, so a hash without an @ErrorMessage
            // entry gives an empty string here rather than null.
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }



        /// <summary>
        /// 更新单据.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData Update()
        {
            //续接父类处理单据的数据：FBillPrintedValue、formStatus
            var result = base.Update();

            // The parameters match SaveBill but use mode M, and they still go to
            // P_Bill_Save_Commission. The mode letter is what separates this call from SaveBill
            // and Delete.
            IHashObject errorHash = new HashObject();
            //保存目的，此时为更新
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");

            return result;
        }



        /// <summary>
        /// 删除单据.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData Delete()
        {
            // Delete still sends every XML block along with mode D, not just the voucher code, so
            // all payload properties are read even for a removal.
            var result = base.Delete();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }



        #region 使用审核流程方式审核

        /// <summary>
        /// 审核单据，再次保存单据数据（新增模式），成功后调用存储过程生成各类单据.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData SaveAuditBill()
        {
            // The audit-flow variants SaveAuditBill, UpdateAudit and DeleteAudit mirror SaveBill,
            // Update and Delete with modes N, M and D. They call P_Bill_UnAudit_Commission instead
            // of P_Bill_Save_Commission, and none of them calls P_Jxc_Audit.
            var result = base.SaveAuditBill();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }



        /// <summary>
        /// 更新并审核单据，（更新模式），成功后调用存储过程生成各类单据.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData UpdateAudit()
        {
            // Mode M sends the same parameters as Update, but to P_Bill_UnAudit_Commission.
            var result = base.UpdateAudit();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为更新
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;

        }



        /// <summary>
        /// 删除并审核.
        /// </summary>
        /// <returns>The audit.</returns>
        public override DefaultRetData DeleteAudit()
        {
            // Mode D sends the same parameters as Delete, but to P_Bill_UnAudit_Commission.
            var result = base.DeleteAudit();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }
        #endregion

        #region 使用审核流程方式审核

        /// <summary>
        /// 只审核单据.
        /// </summary>
        /// <returns>The audit.</returns>
        public override DefaultRetData Auditing()
        {
            // Auditing has two steps. It first runs P_Bill_Audit_Commission with mode N. Only if
            // that returns a positive code does it run P_Jxc_Audit with mode A, the operator id,
            // the current date and the audit opinion.
            var result = base.Auditing();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);

            // No @SNXML is added on this path. SaveAndAudit, UnAuditing and ReAuditing also leave
            // it out, while the save, update and audit-flow save paths send it.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");

            // A return code of zero or less skips the P_Jxc_Audit step and hands back the
            // procedure's code and message unchanged. For example, a return of 1 goes on to
            // P_Jxc_Audit, while a return of -1 is returned as is.
            if (result.retCode > 0)
            {
                // These parameters are added only after the first procedure has run. The voucher
                // code is named @nvchcode here, and the bill type comes from VchType, which the
                // first procedure is not given.
                dbHelper.AddParameter("@cMode", "A"); //A 审核
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Only the date part of the server's local clock is sent, formatted as
                // year-month-day, so no time of day reaches P_Jxc_Audit.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // Only a negative return value counts as failure. Zero or more keeps the retCode
                // and errMessage from P_Bill_Audit_Commission.
                int affRow = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                // On failure, both fields are overwritten. For example, a first return of 1
                // followed by an affRow of -1 gives retCode -8286 and the audit-failed message,
                // which discards any text already in errMessage.
                if (affRow < 0)
                {
                    result.retCode = -8286;
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }


            return result;
        }



        /// <summary>
        /// 保存并审核单据.
        /// </summary>
        /// <returns>The and audit bill.</returns>
        public override DefaultRetData SaveAndAudit()
        {
            // This uses the same procedure and mode as Auditing but has no P_Jxc_Audit step, so
            // the result is exactly what P_Bill_Audit_Commission returns.
            var result = base.SaveAndAudit();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }



        /// <summary>
        /// 取消审核.
        /// </summary>
        /// <returns>The un auditing.</returns>
        public override DefaultRetData UnAuditing()
        {
            // Reversing an audit runs P_Bill_Audit_Commission in mode D. When that returns a
            // positive code, it records the reversal through P_Jxc_Audit with mode U.
            var result = base.UnAuditing();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");

            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U"); //U 取消审核
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int affRow = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                if (affRow < 0)
                {
                    // Unaudit and reject failures both use -8236 and differ only in the message
                    // text, while a failed audit uses -8286.
                    result.retCode = -8236;
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }
            return result;
        }



        /// <summary>
        /// 驳回单据
        /// </summary>
        /// <returns>The auditing.</returns>
        public override DefaultRetData ReAuditing()
        {
            // Rejecting sends the same mode-D call as UnAuditing. The two differ only in the
            // P_Jxc_Audit mode, R instead of U, and in the failure message.
            var result = base.ReAuditing();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GatherXML", FBillProcessParams.JsXml);

            dbHelper.AddParameter("@SaleOrderToQtyXML", FBillProcessParams.ToQtyXml);//保存数据为订单数

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//保存数据为业务单数

            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");

            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R"); //R 驳回
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int affRow = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                if (affRow < 0)
                {
                    result.retCode = -8236;
                    result.errMessage = "单据驳回失败。";
                    return result;
                }
            }


            return result;
        }

        #endregion








        /// <summary>
        /// 保存草稿.
        /// </summary>
        /// <returns>The draft.</returns>
        public override DefaultRetData SaveDraft()
        {
            var result = base.SaveDraft();

            IHashObject errorHash = new HashObject();
            // Drafts send a smaller set of parameters. @nVchtype takes the place of @cMode, and
            // the gather, order-quantity, outbound-quantity, stock and commission XML blocks are
            // not passed. Header, detail and serial-number XML are passed.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The raw return of P_Bill_Draft_Commission becomes retCode, and nothing further runs
            // whatever its value.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Commission", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }
    }
}
