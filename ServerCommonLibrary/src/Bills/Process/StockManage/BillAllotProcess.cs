/*
 * Drives the allot bill (调拨单), with its header, detail, goods stock and serial-number XML, through
 * save, edit, delete, audit, un-audit, reject and draft by filling the shared database helper and
 * calling one stored procedure per operation. A one-letter mode (N, M or D) tells
 * P_Bill_Save_Allot, P_Bill_UnAudit_Allot or P_Bill_Audit_Allot which action to take, while drafts
 * go to P_Bill_Draft_Allot with the bill type instead of a mode. Each method calls the matching
 * base method first, reuses its result object and overwrites its code and message with the
 * procedure's. Auditing, un-auditing and rejecting also write an approval record through
 * P_Jxc_Audit when the bill procedure returns a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 调拨单业务处理类
    /// </summary>
    public class BillAllotProcess : BillBaseProcess
    {
        /// <summary>
        /// Passes both arguments to the base constructor; the methods below use the inherited
        /// dbHelper and FBillProcessParams members.
        /// </summary>
        public BillAllotProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams):base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// 单据校验-实现方法
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Left at its defaults when the check passes; only a failed check changes it.
            DefaultRetData result = new DefaultRetData();
            //1--单据校验
            IHashObject checkHash = BillCheckFunc.CheckBillAllot(dbHelper, this.FBillProcessParams);
            if (this.HasErrMsg(checkHash))
            {
                // -10 flags a validation failure, and rethash carries the whole check result so
                // each error can be shown.
                result.retCode = -10;
                result.rethash = checkHash;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 单据保存
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveBill()
        {
            // The base result is reused; its retCode and errMessage are overwritten by the
            // procedure call, which runs whatever the base call returned.
            DefaultRetData result = base.SaveBill();

            //2--保存单据
            IHashObject retHash = new HashObject();
            // Mode N creates the bill; Update and Delete send the same values to P_Bill_Save_Allot
            // with M and D.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            // Stock and serial-number XML travel with the header and detail XML in this single
            // call, so all four reach the procedure together.
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", this.FBillProcessParams.SerialNoDetailXml);
            // The empty string seeds the input-output parameter that the procedure can fill with
            // an error text.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes retCode; the out hash replaces the empty one
            // created above and holds the output parameters.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Allot", out retHash);
            // An absent @ErrorMessage entry yields an empty string.
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// 单据修改
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Update()
        {
            DefaultRetData result = base.Update();

            //2--修改单据
            IHashObject retHash = new HashObject();
            // Same call as SaveBill with mode M.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", this.FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// 单据删除
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Delete()
        {
            DefaultRetData result = base.Delete();

            //2--删除单据
            IHashObject retHash = new HashObject();
            // Mode D still sends every XML value.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", this.FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// 保存并审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData result = base.SaveAuditBill();

            //2--保存并审核单据
            IHashObject retHash = new HashObject();
            // This and the next two methods mirror SaveBill, Update and Delete with modes N, M and
            // D, but target P_Bill_UnAudit_Allot.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", this.FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// 修改并审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData result = base.UpdateAudit();

            //2--修改并审核单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", this.FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// 删除并审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData result = base.DeleteAudit();

            //2--删除并审核单据
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", this.FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Auditing()
        {
            // Two steps: mode N on P_Bill_Audit_Allot, then an approval record in P_Jxc_Audit.
            DefaultRetData result = base.Auditing();

            //2--审核单据。
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            // Unlike the save procedures, the audit procedure receives no @SNXML; only header,
            // detail and stock XML are sent.
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            // Only a positive return code counts as success; otherwise the procedure's code and
            // message are returned without an approval record.
            if (result.retCode > 0)
            {
                //3--保存审批记录
                dbHelper.AddParameter("@cMode", "A");
                // Mode A, set just above, marks this record as an approval; these parameters are
                // added only after the first procedure has already run.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The server's local date as year-month-day text, without a time.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int res = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result from P_Jxc_Audit turns the outcome into -8286 with a fixed
                // message, dropping any text from step 2.
                if (res < 0)
                {
                    result.retCode = -8286;//审核单据失败。
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// 保存后直接审核
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAndAudit()
        {
            // Calls P_Bill_Audit_Allot with mode N like Auditing, but writes no approval record.
            DefaultRetData result = base.SaveAndAudit();

            //2--审核单据。
            IHashObject retHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// 反审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData result = base.UnAuditing();

            //2--反审核单据
            IHashObject retHash = new HashObject();
            // Un-auditing is mode D on the audit procedure; ReAuditing sends exactly the same call
            // and differs only in the approval mode.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                //3--保存审批记录
                dbHelper.AddParameter("@cMode", "U");
                // Mode U logs the un-audit with the operator, today's date and the opinion.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int res = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (res < 0)
                {
                    // -8236 is also ReAuditing's failure code, so only errMessage tells the two
                    // apart.
                    result.retCode = -8236;//反审核单据失败。
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// 驳回单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData result = base.ReAuditing();

            //2--驳回单据
            IHashObject retHash = new HashObject();
            // Same mode-D call as UnAuditing, so the bill procedure gets identical input for a
            // rejection.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", this.FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                //3--保存审批记录
                dbHelper.AddParameter("@cMode", "R");
                // Mode R logs the rejection, with the auditor's opinion as its message.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int res = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (res < 0)
                {
                    result.retCode = -8236;//驳回单据失败。
                    result.errMessage = "单据驳回失败。";
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// 保存单据草稿
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveDraft()
        {
            // As in the other operations, the base result is reused and its code and message are
            // overwritten by the draft procedure.
            DefaultRetData result = base.SaveDraft();

            //2--保存单据草稿
            IHashObject retHash = new HashObject();
            // The draft procedure receives the bill type where the others receive a mode letter,
            // and it gets header, detail and serial-number XML but no stock XML.
            dbHelper.AddParameter("@nVchtype", this.FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", this.FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", this.FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", this.FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", this.FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The return value and @ErrorMessage are read the same way as for the save procedures.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Allot", out retHash);
            result.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return result;
        }
    }
}
