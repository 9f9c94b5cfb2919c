/*
 * Drives the sales order's lifecycle by passing its header and detail XML to stored procedures
 * through the shared dbHelper and returning a DefaultRetData. Each operation calls the same-named
 * base method first and keeps that result object. It then adds a mode, the voucher code, the two
 * XML blocks and an @ErrorMessage output, and runs one procedure whose return value becomes
 * retCode and whose @ErrorMessage becomes errMessage. Save, update and delete use
 * P_Bill_Save_SaleOrder, the audit-flow save variants use P_Bill_UnAudit_SaleOrder, audit-related
 * actions use P_Bill_Audit_SaleOrder, and drafts use P_Bill_Draft_SaleOrder. Auditing, UnAuditing
 * and ReAuditing follow a positive return with a P_Jxc_Audit call, and a negative return from that
 * call replaces the result with a fixed error.
 */
using System;
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;


namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// 销售订单.
    /// </summary>
    public class BillSaleOrderProcess : BillBaseProcess
    {
        /// <summary>
        /// 销售订单处理
        /// </summary>
        /// <param name="dbHelper">Db helper.</param>
        /// <param name="ABillProcessParams">Bill base process parameters.</param>
        public BillSaleOrderProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// 检查单据的有效性同时返回数据前端.
        /// </summary>
        /// <returns>The bill.</returns>
        /// <param name="dbHelper">Db helper.</param>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // The check runs on the dbHelper argument and builds a new DefaultRetData. A bill with
            // no errors therefore gets back default values, and one with errors gets -10 plus the
            // full message hash from CheckBillSaleOrder.
            var result = new DefaultRetData();
            var ret = BillCheckFunc.CheckBillSaleOrder(dbHelper, FBillProcessParams);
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
            // The base SaveBill result object is reused, but its retCode and errMessage are
            // replaced by what P_Bill_Save_SaleOrder returns below.
            var result = base.SaveBill();

            // This empty hash is only a starting value, because the out argument of the execute
            // call must assign errorHash.
            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            // A sales order sends only mode, voucher code, header XML and detail XML, plus the
            // error output. Every other method here uses this same set, except SaveDraft.
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleOrder", out errorHash);
            // The second argument of GetValue is the fallback, so a missing @ErrorMessage entry
            // yields an empty string rather than null.
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }



        /// <summary>
        /// 更新销售订单.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData Update()
        {
            //续接父类处理单据的数据：FBillPrintedValue、formStatus
            var result = base.Update();

            // This is the same call as SaveBill with mode M. The mode letter is what separates
            // add, modify and delete on P_Bill_Save_SaleOrder.
            IHashObject errorHash = new HashObject();
            //保存目的，此时为更新
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleOrder", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }



        /// <summary>
        /// 删除单据.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData Delete()
        {
            // Delete still sends header and detail XML along with mode D, not only the voucher
            // code.
            var result = base.Delete();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleOrder", out errorHash);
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
            // SaveAuditBill, UpdateAudit and DeleteAudit use modes N, M and D like the plain save
            // paths, but call P_Bill_UnAudit_SaleOrder. None of them calls P_Jxc_Audit.
            var result = base.SaveAuditBill();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleOrder", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }



        /// <summary>
        /// 更新并审核单据，（更新模式），成功后调用存储过程生成各类单据.
        /// </summary>
        /// <returns>The bill.</returns>
        public override DefaultRetData UpdateAudit()
        {
            // Mode M sends the same parameters as Update, but to P_Bill_UnAudit_SaleOrder.
            var result = base.UpdateAudit();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为更新
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleOrder", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;

        }



        /// <summary>
        /// 删除并审核.
        /// </summary>
        /// <returns>The audit.</returns>
        public override DefaultRetData DeleteAudit()
        {
            // Mode D sends the same parameters as Delete, but to P_Bill_UnAudit_SaleOrder.
            var result = base.DeleteAudit();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleOrder", out errorHash);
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
            // Auditing runs P_Bill_Audit_SaleOrder with mode N first. Only a positive return goes
            // on to P_Jxc_Audit with mode A, the operator id, the current date and the audit
            // opinion.
            var result = base.Auditing();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOrder", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");

            // A return of zero or less hands back the procedure's code and message without
            // recording an audit. For example, 1 continues to P_Jxc_Audit, while -1 is returned as
            // is.
            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A"); //A 审核
                // These parameters are added only after the first procedure has run. The voucher
                // code is named @nvchcode here, and VchType is passed as @nVchtype.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Only the date part of the server's local clock is sent, formatted as
                // year-month-day.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int affRow = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                // Any negative affRow overwrites both fields. For example, a first return of 1 and
                // an affRow of -1 give retCode -8286 with the audit-failed message, and zero or
                // more keeps the first procedure's result.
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
            // This uses the same procedure and mode as Auditing without the P_Jxc_Audit step, so
            // its result is exactly what P_Bill_Audit_SaleOrder returns.
            var result = base.SaveAndAudit();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为增加
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOrder", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }



        /// <summary>
        /// 取消审核.
        /// </summary>
        /// <returns>The un auditing.</returns>
        public override DefaultRetData UnAuditing()
        {
            // Reversing an audit runs P_Bill_Audit_SaleOrder in mode D, then records mode U
            // through P_Jxc_Audit when the first return is positive.
            var result = base.UnAuditing();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOrder", out errorHash);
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
                    // Unaudit and reject failures share -8236 and differ only in message text,
                    // while a failed audit uses -8286.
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
            // Rejecting sends the same mode-D call as UnAuditing. Only the P_Jxc_Audit mode, R
            // instead of U, and the failure message differ.
            var result = base.ReAuditing();

            IHashObject errorHash = new HashObject();
            //保存目的，此时为删除
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            //要执行的存储过程，返回错误信息.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOrder", out errorHash);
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
            // Drafts pass the voucher type as @nVchtype where the other calls pass @cMode. Header
            // and detail XML still go with it.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The raw return of P_Bill_Draft_SaleOrder becomes retCode, and no further step
            // depends on its value.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_SaleOrder", out errorHash);
            result.errMessage = errorHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }
    }
}
