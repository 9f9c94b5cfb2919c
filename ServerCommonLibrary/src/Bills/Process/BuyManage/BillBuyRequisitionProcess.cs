/*
 * Runs each action on a purchase requisition bill through stored procedures, using the dbHelper
 * and FBillProcessParams held by the base class. Every action override first calls its base
 * version. It then binds the bill code, header XML and detail XML, plus a one-letter @cMode, and
 * copies the procedure's return value and @ErrorMessage output into a DefaultRetData. Save, update
 * and delete call the save procedure, and the three audit-bill variants call the unaudit
 * procedure. Audit, unaudit, reject and save-and-audit call the audit procedure, and the first
 * three then also write a record through P_Jxc_Audit when that call returns a positive code.
 * CheckBill runs validation separately.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    /// 购货申请单
    /// </summary>
    public class BillBuyRequisitionProcess : BillBaseProcess
    {
        /// <summary>
        /// The helper and parameters go straight to the base class, which owns the dbHelper and
        /// FBillProcessParams used by every override below.
        /// </summary>
        public BillBuyRequisitionProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }
        /// <summary>
        /// 单据校验
        /// </summary>
        /// <param name="dbHelper">数据访问对象</param>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            var ret = new DefaultRetData();
            // Validation is handed to BillCheckFunc with the dbHelper passed in as an argument,
            // not the instance field, and comes back as a hash of any messages found.
            IHashObject retHash = BillCheckFunc.CheckBillBuyRequisition(dbHelper, FBillProcessParams);
            // The result changes only when HasErrMsg finds an error: retCode becomes -10 and the
            // whole hash is returned so the caller can show each message. Otherwise ret keeps its
            // default values.
            if (HasErrMsg(retHash))
            {
                ret.retCode = -10;
                ret.rethash = retHash;
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData SaveBill()
        {
            // The object from the base call is reused, but the stored procedure's outcome below
            // replaces its retCode and errMessage.
            DefaultRetData ret = base.SaveBill();
            IHashObject outputObj = new HashObject();
            // Mode "N" marks a new bill. Update sends "M" and Delete sends "D" to the same
            // procedure, so that procedure chooses the action from this letter.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // This is declared as input/output with an empty starting value so the procedure can
            // write a message back, which is read from outputObj after the call.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyRequisition", out outputObj);
            // If the output holds no value, GetValue falls back to an empty string.
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 修改单据
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData Update()
        {
            // This uses the same parameter set as SaveBill and differs only in mode "M".
            DefaultRetData ret = base.Update();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData Delete()
        {
            // Delete still sends the header and detail XML along with mode "D".
            DefaultRetData ret = base.Delete();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 保存审核单据
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData SaveAuditBill()
        {
            // The audit-bill variants use the same N/M/D modes as the plain actions but call
            // P_Bill_UnAudit_BuyRequisition instead.
            DefaultRetData ret = base.SaveAuditBill();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 修改审核单据
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData UpdateAudit()
        {
            // Like Update, this uses mode "M", but it goes to the unaudit procedure.
            DefaultRetData ret = base.UpdateAudit();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 删除审核单据
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData DeleteAudit()
        {
            // Like Delete, this uses mode "D", but it goes to the unaudit procedure.
            DefaultRetData ret = base.DeleteAudit();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData Auditing()
        {
            // Auditing takes two steps: the bill procedure runs with mode "N", and an audit record
            // is written only if that step succeeds.
            DefaultRetData ret = base.Auditing();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");

            // A positive return value counts as success. Zero or a negative value skips the audit
            // record, and the first procedure's code and message are returned unchanged.
            if (ret.retCode > 0)
            {
                // P_Jxc_Audit gets mode "A" here. UnAuditing sends "U" and ReAuditing sends "R",
                // each with these same other parameters.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date is the server's local current date formatted as a zero-padded
                // year-month-day string, so the procedure receives no time of day.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                
                // Only the return value of this call is read, and no error message is taken from
                // it.
                int retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (retCode < 0)
                {
                    // A negative code from the audit record replaces the earlier success with
                    // -8286 and a fixed message. A return of zero counts as success.
                    ret.retCode = -8286;
                    ret.errMessage = "单据审核失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 保存并审核
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData SaveAndAudit()
        {
            // Unlike Auditing, this sends mode "N" to the audit procedure and returns its result
            // without writing an audit record.
            DefaultRetData ret = base.SaveAndAudit();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 反审核
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData UnAuditing()
        {
            // Unaudit calls the same audit procedure as Auditing and differs from it in that call
            // only by mode "D".
            DefaultRetData ret = base.UnAuditing();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");

            // As in Auditing, the audit record is written only after a positive return.
            if (ret.retCode > 0)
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
                    // A failure here reports -8236 with an unaudit message.
                    ret.retCode = -8236;
                    ret.errMessage = "单据反审核失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 驳回
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData ReAuditing()
        {
            // Reject calls the audit procedure exactly as UnAuditing does, with mode "D". The two
            // differ only in the "R" mode and the message used for the audit record.
            DefaultRetData ret = base.ReAuditing();
            IHashObject outputObj = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");

            if (ret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int retCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (retCode < 0)
                {
                    // This is the same -8236 code that UnAuditing uses, so a caller can tell the
                    // two failures apart only by errMessage.
                    ret.retCode = -8236;
                    ret.errMessage = "单据驳回失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 保存草稿
        /// </summary>
        /// <returns>默认后台返回参数</returns>
        public override DefaultRetData SaveDraft()
        {
            // Drafts go to their own procedure and not to the save procedure.
            DefaultRetData ret = base.SaveDraft();
            IHashObject outputObj = new HashObject();
            // Drafts pass the bill type where other actions pass @cMode, so no new/modify/delete
            // letter is sent for a draft.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // 调用存储过程
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_BuyRequisition", out outputObj);
            ret.errMessage = outputObj.GetValue("@ErrorMessage", "");
            return ret;
        }
    }
}
