/*
 * Runs the lifecycle operations of a purchase expense allotment bill against stored procedures.
 * Each override first calls its base implementation. It then sends the bill number, the title XML
 * and two allotment XML payloads, with a one-letter mode, to one of three procedures, and copies
 * the procedure's return value and @ErrorMessage output into the result. Draft save, modify and
 * delete use the save procedure, draft-audit variants use the UnAudit procedure, and audit,
 * save-and-audit, unaudit and reject use the Audit procedure. Audit, unaudit and reject then make
 * a second call to P_Jxc_Audit, but only when the first call returned a positive value.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    public class BillBuyExpenseAllotProcess : BillBaseProcess
    {
        public BillBuyExpenseAllotProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
        : base(dbHelper, ABillProcessParams)
        {
        }
        #region 虚方法
        /// <summary>
        /// 检查单据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // When the check finds no errors, this object is returned exactly as constructed, with
            // no code or hash set here.
            DefaultRetData FRetData = new DefaultRetData();
            // Validation is delegated to BillCheckFunc, which returns a hash of error entries;
            // HasErrMsg decides whether any of them count as an error.
            IHashObject ErrorInfo = BillCheckFunc.CheckBillBuyExpenseAllot(dbHelper, FBillProcessParams);
            //错误信息不为空
            if (HasErrMsg(ErrorInfo))
            {
                // -10 marks a failed pre-save check; the caller receives the full error hash in
                // rethash rather than a single message.
                FRetData.retCode = -10;
                FRetData.rethash = ErrorInfo;
            }
            return FRetData;
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveBill()
        {
            // The base result object is reused, but its retCode and errMessage are overwritten
            // below, so only its other fields survive from the base call.
            DefaultRetData FRetData = base.SaveBill();
            IHashObject retHash = new HashObject();

            // The mode letter tells the procedure what to do with the same payload: this method,
            // SaveAuditBill, Auditing and SaveAndAudit pass "N", the modify variants pass "M", and
            // the delete, unaudit and reject variants pass "D".
            this.dbHelper.AddParameter("@cMode", "N");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            // FeeAllotXml goes to @FeeAllotXML while ExpenseAllotXml goes to @BuyAllotXML; keep
            // this pairing if the procedure signature changes.
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            // @ErrorMessage starts empty and is read back from retHash after the call; GetValue
            // falls back to "" when the key is absent, so errMessage is never null here.
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value becomes the bill result code, and retHash receives the
            // output parameters.
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return FRetData;
        }

        /// <summary>
        /// 修改单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Update()
        {
            // Identical to SaveBill except for mode "M", so both go through the same save
            // procedure.
            DefaultRetData FRetData = base.Update();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "M");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return FRetData;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Delete()
        {
            // Even a delete sends the title and allotment XML, because the procedure takes one
            // fixed parameter set for every mode.
            DefaultRetData FRetData = base.Delete();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "D");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return FRetData;
        }

        /// <summary>
        /// 保存审核单据（保存草稿审核单据）
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAuditBill()
        {
            // Draft-audit saves go to the UnAudit procedure, which SaveAuditBill, UpdateAudit and
            // DeleteAudit share; only the mode letter distinguishes them.
            DefaultRetData FRetData = base.SaveAuditBill();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "N");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return FRetData;
        }

        /// <summary>
        /// 修改审核单据（修改草稿审核单据）
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UpdateAudit()
        {
            // Same call as SaveAuditBill with mode "M".
            DefaultRetData FRetData = base.UpdateAudit();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "M");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return FRetData;
        }

        /// <summary>
        /// 删除草稿审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData DeleteAudit()
        {
            // Same call as SaveAuditBill with mode "D".
            DefaultRetData FRetData = base.DeleteAudit();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "D");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return FRetData;
        }

        /// <summary>
        /// 正式审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData Auditing()
        {
            // Auditing is two-step: the Audit procedure with mode "N", then, on success,
            // P_Jxc_Audit with mode "A" to record the audit action.
            DefaultRetData FRetData = base.Auditing();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "N");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            // A zero or negative return skips the second step, and the first procedure's code and
            // message are returned unchanged.
            if (FRetData.retCode > 0)
            {
                // P_Jxc_Audit takes its own parameter set: bill number, bill type, operator id,
                // date and the audit opinion text.
                this.dbHelper.AddParameter("@cMode", "A");
                this.dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                this.dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                this.dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date is the server's local date formatted as four-digit year, month and day
                // separated by dashes, with no time part.
                this.dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                this.dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                // The procedure's return value is the only signal read back; any negative value is
                // treated as failure.
                Int32 states = this.dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                //审核失败返回
                if (states < 0)
                {
                    // This replaces the positive code from the first procedure with -8286 and a
                    // fixed message; nothing here reverses what the first procedure already did.
                    FRetData.retCode = -8286;
                    FRetData.errMessage = "单据审核失败。";
                    return FRetData;
                }
            }
            return FRetData;
        }

        /// <summary>
        /// 保存并审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveAndAudit()
        {
            // SaveAndAudit uses the same Audit procedure and mode as Auditing but makes no
            // P_Jxc_Audit call, so it records no audit action.
            DefaultRetData FRetData = base.SaveAndAudit();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "N");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            return FRetData;
        }

        /// <summary>
        /// 反审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData UnAuditing()
        {
            // Unaudit sends mode "D" to the Audit procedure and, on a positive return, mode "U" to
            // P_Jxc_Audit.
            DefaultRetData FRetData = base.UnAuditing();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "D");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            if (FRetData.retCode > 0)
            {
                this.dbHelper.AddParameter("@cMode", "U");
                this.dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                this.dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                this.dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                this.dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                this.dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                Int32 states = this.dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                //反审核失败返回
                if (states < 0)
                {
                    // Unaudit and reject both use -8236, so only the message text tells the two
                    // failures apart.
                    FRetData.retCode = -8236;
                    FRetData.errMessage = "单据反审核失败。";
                    return FRetData;
                }
            }
            return FRetData;
        }

        /// <summary>
        /// 驳回审核单据
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData ReAuditing()
        {
            // Reject follows the same path as UnAuditing; the only difference is mode "R" for
            // P_Jxc_Audit.
            DefaultRetData FRetData = base.ReAuditing();
            IHashObject retHash = new HashObject();
            this.dbHelper.AddParameter("@cMode", "D");
            this.dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            this.dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            this.dbHelper.AddParameter("@FeeAllotXML", FBillProcessParams.FeeAllotXml);
            this.dbHelper.AddParameter("@BuyAllotXML", FBillProcessParams.ExpenseAllotXml);
            this.dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            FRetData.retCode = this.dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyExpenseAllot", out retHash);
            FRetData.errMessage = retHash.GetValue<string>("@ErrorMessage", "");
            if (FRetData.retCode > 0)
            {
                this.dbHelper.AddParameter("@cMode", "R");
                this.dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                this.dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                this.dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                this.dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                this.dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                Int32 states = this.dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                //驳回失败返回
                if (states < 0)
                {
                    // Same code as the unaudit failure, with a reject-specific message.
                    FRetData.retCode = -8236;
                    FRetData.errMessage = "单据驳回失败。";
                    return FRetData;
                }
            }
            return FRetData;
        }
        #endregion
    }
}
