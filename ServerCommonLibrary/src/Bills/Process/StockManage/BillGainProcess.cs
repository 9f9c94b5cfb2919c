/*
 * Carries a gain bill through save, update, delete, audit, unaudit, reject and draft by passing
 * its XML parts to stored procedures and mapping their results into a DefaultRetData. Each
 * operation first calls the matching base-class method and keeps that object as a container, then
 * overwrites retCode and errMessage with what the procedure reports. P_Bill_Save_Gain handles
 * saving, updating and deleting, chosen by @cMode N, M or D. P_Bill_UnAudit_Gain serves the three
 * combined save/update/delete-and-audit calls in the same way. P_Bill_Audit_Gain serves
 * saving-and-auditing, auditing, unauditing and rejecting; the last three then record the step
 * through P_Jxc_Audit when the first call returns a positive code.
 */
using System;
using System.Data;

using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 益溢单据操作
    /// </summary>
    public class BillGainProcess : BillBaseProcess
    {
        /// <summary>
        /// The dbHelper and FBillProcessParams members read by every method below are not declared
        /// in this class, so they come from the base this constructor feeds.
        /// </summary>
        public BillGainProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) : base(dbHelper, ABillProcessParams) { }

        /// <summary>
        /// 检查单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData CheckBill(DbHelper dbHelper)
        {
            Common.DefaultRetData result = new Common.DefaultRetData();

            // Uses the helper passed in, not the inherited one; the check returns a hash, and
            // HasErrMsg decides from it whether any error message is present.
            IHashObject ret = BillCheckFunc.CheckBillGain(dbHelper, this.FBillProcessParams);
            if (HasErrMsg(ret))
            {
                // A failed check is marked with -10 and the whole hash is handed back so the
                // caller sees every message; without messages the fresh default result is returned
                // unchanged.
                result.retCode = -10;
                result.rethash = ret;
            }

            return result;
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData SaveBill()
        {
            // Only retCode and errMessage of the base result are replaced below; any other fields
            // the base filled in are returned as they are.
            Common.DefaultRetData result = base.SaveBill();

            IHashObject hashobject = new HashObject();
            // Mode N is the only difference from Update (M) and Delete (D), which send the same
            // five inputs to the same procedure.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            // Starts empty and is read back by name from the output hash after execution, with an
            // empty string passed as the default.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // retCode is the procedure's own return value; no success test is made here, so
            // callers must interpret its sign.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 修改单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData Update()
        {
            Common.DefaultRetData result = base.Update();

            IHashObject hashobject = new HashObject();
            // Mode M: the same procedure and inputs as SaveBill, so the params must hold the full
            // edited bill.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData Delete()
        {
            Common.DefaultRetData result = base.Delete();

            IHashObject hashobject = new HashObject();
            // Even a delete sends the title, detail, stock and serial-number XML, so the params
            // must be filled as for a save.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }
        /// <summary>
        /// 保存并审核单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData SaveAuditBill()
        {
            Common.DefaultRetData result = base.SaveAuditBill();

            IHashObject hashobject = new HashObject();
            // Mode N is sent to P_Bill_UnAudit_Gain, not P_Bill_Save_Gain; UpdateAudit and
            // DeleteAudit use this same procedure with M and D.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }
        /// <summary>
        /// 修改并审核单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData UpdateAudit()
        {
            Common.DefaultRetData result = base.UpdateAudit();

            IHashObject hashobject = new HashObject();
            // Mode M against the same procedure as SaveAuditBill, with the full five XML inputs.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 删除并审核单据
        /// <returns></returns>
        public override Common.DefaultRetData DeleteAudit()
        {
            Common.DefaultRetData result = base.DeleteAudit();

            /** 反审核 **/
            IHashObject hashobject = new HashObject();
            // Mode D on P_Bill_UnAudit_Gain; apart from the mode this call matches SaveAuditBill
            // and UpdateAudit.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }
        /// <summary>
        /// 审核单据
        /// <returns></returns>
        public override Common.DefaultRetData Auditing()
        {
            Common.DefaultRetData result = base.Auditing();

            /** 执行审核单据以及相关的处理 **/
            IHashObject hashobject = new HashObject();
            // Unlike the save calls, the audit procedure receives no serial-number XML.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            // Only a positive code triggers the P_Jxc_Audit follow-up; zero or negative codes are
            // returned exactly as P_Bill_Audit_Gain gave them.
            if (result.retCode > 0)
            {
                /** 检查审核单据 **/
                dbHelper.AddParameter("@cMode", "A");
                // P_Jxc_Audit gets mode A here; UnAuditing and ReAuditing make the same call with
                // U and R.
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The step date is the server's local date at the moment of the call, in
                // year-month-day form.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // Only the return value is read; a negative value replaces the earlier positive
                // retCode and message.
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    // Returning here skips nothing further, but signals that the bill passed
                    // P_Bill_Audit_Gain while recording the audit step failed.
                    result.retCode = -8286;
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// 保存并审核单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData SaveAndAudit()
        {
            Common.DefaultRetData result = base.SaveAndAudit();

            IHashObject hashobject = new HashObject();
            // Same procedure and inputs as Auditing with mode N, but with no P_Jxc_Audit
            // follow-up, so the result is whatever P_Bill_Audit_Gain returns.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }

        /// <summary>
        /// 反审核单据
        /// <returns></returns>
        public override Common.DefaultRetData UnAuditing()
        {
            Common.DefaultRetData result = base.UnAuditing();

            IHashObject hashobject = new HashObject();
            // UnAuditing and ReAuditing make the identical first call (mode D); they differ only
            // in the P_Jxc_Audit mode, U or R, and their failure message.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            // As in Auditing, the follow-up runs only when the first call returned a positive
            // code.
            if (result.retCode > 0)
            {
                /** 检查反审核单据 **/
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    // -8236 is shared with ReAuditing's failure path, so only errMessage tells the
                    // two apart.
                    result.retCode = -8236;
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }

            return result;
        }
        /// <summary>
        /// 驳回单据
        /// <returns></returns>
        public override Common.DefaultRetData ReAuditing()
        {
            Common.DefaultRetData result = base.ReAuditing();

            IHashObject hashobject = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            if (result.retCode > 0)
            {
                /** 驳回单据 **/
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // A negative return overrides the positive code from P_Bill_Audit_Gain.
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    result.retCode = -8236;
                    result.errMessage = "单据驳回失败。";
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// 保存草稿单据
        /// </summary>
        /// <returns></returns>
        public override Common.DefaultRetData SaveDraft()
        {
            Common.DefaultRetData result = base.SaveDraft();

            IHashObject hashobject = new HashObject();
            // Drafts go to their own procedure, identified by the bill type instead of @cMode, and
            // send no stock XML.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Gain", out hashobject);
            result.errMessage = hashobject.GetValue<string>("@ErrorMessage", "");

            return result;
        }
    }
}
