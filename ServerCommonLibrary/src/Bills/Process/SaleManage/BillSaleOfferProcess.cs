/*
 * Sales-quotation bills are validated and written by passing the header and detail XML of
 * FBillProcessParams to stored procedures through the shared dbHelper. Each write override first
 * calls its base method, then adds parameters, runs one procedure and copies its return value and
 * @ErrorMessage output into the DefaultRetData from the base call. Save, revise and delete use
 * P_Bill_Save_SaleOffer, the audited-bill variants use P_Bill_UnAudit_SaleOffer, and the audit
 * actions use P_Bill_Audit_SaleOffer. In the first two groups, @cMode N, M or D is the only
 * differing input. Auditing, UnAuditing and ReAuditing add a P_Jxc_Audit record only after a
 * positive result.
 */
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using System;

namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// 销售报价单
    /// </summary>
    public class BillSaleOfferProcess : BillBaseProcess
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dbHelper">数据库访问对象实例</param>
        /// <param name="ABillProcessParams">单据保存参数</param>
        public BillSaleOfferProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        { }

        /// <summary>
        /// 单据校验
        /// </summary>
        /// <param name="dbHelper"></param>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData retData = new DefaultRetData();
            // Validation goes through BillCheckFunc.CheckBillSaleOffer with the dbHelper argument,
            // which inside this method hides the inherited dbHelper.
            IHashObject retobj = BillCheckFunc.CheckBillSaleOffer(dbHelper, FBillProcessParams);
            if (HasErrMsg(retobj))
            {
                // -10 marks failed validation, and the full check hash travels back in rethash.
                // Without errors, the new DefaultRetData is returned untouched.
                retData.retCode = -10;
                retData.rethash = retobj;
                return retData;
            }
            return retData;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // Only retCode and errMessage of the base result are overwritten below; other fields
            // stay as the base call left them.
            DefaultRetData retData = base.SaveBill();

            IHashObject retobj = new HashObject();
            // Quotations send only the mode, voucher code, header XML and detail XML, with no
            // payment, quantity, stock or serial-number XML.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // @ErrorMessage goes in empty and comes back as an output, read from retobj after the
            // call. The out argument replaces the HashObject created above.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");            

            return retData;
        }

        /// <summary>
        /// 修订
        /// </summary>
        public override DefaultRetData Update()
        {
            DefaultRetData retData = base.Update();

            IHashObject retobj = new HashObject();
            // Same four inputs as SaveBill, with mode M.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");

            return retData;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData retData = base.Delete();

            IHashObject retobj = new HashObject();
            // Mode D still sends the header and detail XML.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 保存审核单据
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData retData = base.SaveAuditBill();

            IHashObject retobj = new HashObject();
            // Mode N here targets P_Bill_UnAudit_SaleOffer, which is shared with UpdateAudit (M)
            // and DeleteAudit (D).
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 修订审核单据
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData retData = base.UpdateAudit();

            IHashObject retobj = new HashObject();
            // Mode M on P_Bill_UnAudit_SaleOffer, with the same inputs as SaveAuditBill.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 删除审核单据
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData retData = base.DeleteAudit();

            IHashObject retobj = new HashObject();
            // Mode D on P_Bill_UnAudit_SaleOffer.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 单据审核
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData retData = base.Auditing();

            IHashObject retobj = new HashObject();
            // Mode N on P_Bill_Audit_SaleOffer, the same call SaveAndAudit makes. Only this method
            // follows it with an audit record.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            // A zero or negative code skips the record and is returned with the procedure's own
            // message.
            if (retData.retCode > 0)
            {
                // Mode A, with the voucher code and type, the operator, the server's current date
                // as yyyy-MM-dd and the audit opinion. These parameters are added after the first
                // call has finished.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative result is a failure. It replaces the code with -8286 and the
                // message with a fixed audit-failed text; otherwise the audit procedure's result
                // is kept.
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
            DefaultRetData retData = base.SaveAndAudit();

            IHashObject retobj = new HashObject();
            // Identical to the first call in Auditing, but no P_Jxc_Audit record is written,
            // whatever the code.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// 单据反审核
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData retData = base.UnAuditing();

            IHashObject retobj = new HashObject();
            // Mode D on the audit procedure. ReAuditing sends the same inputs, so only the
            // P_Jxc_Audit mode (U here, R there) and the failure text differ.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");

            // 反审核操作
            if (retData.retCode > 0)
            {
                // Mode U records the reversal, again only after a positive code.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // -8236 is also ReAuditing's failure code, so only errMessage distinguishes
                    // the two failures.
                    retData.retCode = -8236;
                    retData.errMessage = "单据反审核失败。";
                    return retData;
                }
            }

            return retData;
        }

        /// <summary>
        /// 单据驳回
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData retData = base.ReAuditing();

            IHashObject retobj = new HashObject();
            // Same mode D call as UnAuditing.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");

            // 单据审核记录表设置
            if (retData.retCode > 0)
            {
                // Mode R records the rejection with the operator and audit opinion.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // A negative record result replaces the audit procedure's code and message
                    // with -8236 and a fixed rejection-failed text.
                    retData.retCode = -8236;
                    retData.errMessage = "单据驳回失败。";
                    return retData;
                }
            }

            return retData;
        }

        /// <summary>
        /// 保存到草稿箱
        /// </summary>
        /// <returns></returns>
        public override DefaultRetData SaveDraft()
        {
            DefaultRetData retData = base.SaveDraft();

            IHashObject retobj = new HashObject();
            // Drafts send the voucher type instead of @cMode, with header and detail XML only, to
            // P_Bill_Draft_SaleOffer.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The return value and @ErrorMessage are taken as in the other writes.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_SaleOffer", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            return retData;
        }
    }
}
