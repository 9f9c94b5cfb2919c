/*
 * Runs the commission write-back bill through each of its actions by pairing the base-class step
 * with a stored procedure call on the shared dbHelper. Each action first runs the matching base
 * method and reuses the DefaultRetData it returns. It then queues named parameters taken from
 * FBillProcessParams and runs one procedure, putting the return value into retCode and the
 * @ErrorMessage output into errMessage. Save, update and delete share one save procedure and
 * differ only in the @cMode letter, while the audit variants go to the audit or unaudit procedures
 * instead. Auditing, UnAuditing and ReAuditing add a second P_Jxc_Audit call, made only when the
 * first procedure returns a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.SaleManage
{
    /// <summary>
    /// 提成回冲单。
    /// </summary>
    public class BillCommissionBackProcess : BillBaseProcess
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ABillProcessParams"></param>
        public BillCommissionBackProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// 检查单据数据。
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Starts from a default result; only a check that reports errors changes it, so a bill
            // that passes the check gets this object back untouched.
            DefaultRetData ret = new DefaultRetData();
            // The whole parameter bundle is handed to the shared check routine, and the hash it
            // returns holds any messages it found.
            IHashObject checkRet = BillCheckFunc.CheckBillCommissionBack(dbHelper, this.FBillProcessParams);
            if (this.HasErrMsg(checkRet))
            {
                // -10 marks a validation failure, and the check hash goes back in rethash so the
                // caller can show each message; for example, a bill whose detail rows fail the
                // check returns -10 plus that hash.
                ret.retCode = -10;
                ret.rethash = checkRet;
            }
            return ret;
        }

        #region 各种动作：新增、修改、删除、保存审核、修改审核、删除审核、审核、保存并审核、取消审核、驳回、保存草稿...

        /// <summary>
        /// 新增保存单据。
        /// 提成回冲单的存储过程有保存和保存审核的处理，所以重写bizzbase中的保存。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData SaveBill()
        {
            // The base save runs first; its result object is reused, but its retCode and
            // errMessage are replaced below by the stored procedure's outcome.
            DefaultRetData ret = base.SaveBill();
            // Receives the output parameters after execution; the empty instance only gives the
            // variable a value before the out call fills it.
            IHashObject parms = new HashObject();
            // The mode letter is what tells P_Bill_Save_CommissionBack whether to save, update or
            // delete, since all three methods send the same XML set.
            dbHelper.AddParameter("@cMode", "N");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // The commission-specific XML pieces (quantity mapping, stock, commission lines and
            // serial numbers) travel with the header and detail XML so the procedure receives them
            // all in one call.
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // Declared input-output so the procedure can write back a message; it starts empty.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // Every parameter must be queued on dbHelper before this call, which runs the
            // procedure and returns its return value; by the method contract a positive value
            // means success and a negative one an error.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionBack", out parms);
            // Falls back to an empty string when no message comes back, so this line never leaves
            // errMessage null.
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 修改单据。
        /// 提成回冲单的存储过程有修改和修改审核的处理，所以重写bizzbase中的修改。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData Update()
        {
            // Same sequence as SaveBill: the base update runs first, and its result is then
            // replaced by the procedure outcome.
            DefaultRetData ret = base.Update();
            IHashObject parms = new HashObject();
            // M selects the update path in the shared save procedure.
            dbHelper.AddParameter("@cMode", "M");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 删除单据。
        /// 提成回冲单的存储过程有删除和删除审核的处理，所以重写bizzbase中的删除。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData Delete()
        {
            // Delete still sends the full header and detail XML; only the D mode letter separates
            // it from save and update.
            DefaultRetData ret = base.Delete();
            IHashObject parms = new HashObject();
            dbHelper.AddParameter("@cMode", "D");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 保存审核。
        /// 提成回冲单的存储过程有保存和保存审核的处理，所以重写bizzbase中的保存审核。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData SaveAuditBill()
        {
            // The audit variants of save, update and delete use the same parameters and mode
            // letters as the plain actions but run P_Bill_UnAudit_CommissionBack instead of the
            // save procedure.
            DefaultRetData ret = base.SaveAuditBill();
            IHashObject parms = new HashObject();
            // N here, M in UpdateAudit and D in DeleteAudit, matching the plain actions.
            dbHelper.AddParameter("@cMode", "N");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The return value replaces whatever base.SaveAuditBill left in retCode.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 修改审核。
        /// 提成回冲单的存储过程有修改和修改审核的处理，所以重写bizzbase中的修改审核。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData UpdateAudit()
        {
            // The base update-audit runs first; the procedure result below then replaces its code
            // and message.
            DefaultRetData ret = base.UpdateAudit();
            IHashObject parms = new HashObject();
            dbHelper.AddParameter("@cMode", "M");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 删除审核。
        /// 提成回冲单的存储过程有删除和删除审核的处理，所以重写bizzbase中的删除审核。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData DeleteAudit()
        {
            // Delete-with-audit follows the same pattern with mode D.
            DefaultRetData ret = base.DeleteAudit();
            IHashObject parms = new HashObject();
            dbHelper.AddParameter("@cMode", "D");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 审核。
        /// 提成回冲单的存储过程有审核的处理，所以重写bizzbase中的审核。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData Auditing()
        {
            // Auditing has two steps: P_Bill_Audit_CommissionBack runs first, then the guarded
            // P_Jxc_Audit call below.
            DefaultRetData ret = base.Auditing();
            IHashObject parms = new HashObject();
            // Unlike the save paths, no @SNXML is sent to the audit procedure.
            dbHelper.AddParameter("@cMode", "N");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            // Only a positive code moves on to P_Jxc_Audit; zero or a negative code returns the
            // first procedure's result as it is. For example, a return of -3 skips the second call
            // and reaches the caller with its @ErrorMessage.
            if (ret.retCode > 0)
            {
                // A is the audit mode of P_Jxc_Audit; UnAuditing sends U and ReAuditing sends R to
                // the same procedure, with the same other parameters.
                dbHelper.AddParameter("@cMode", "A");  //A审核M修改D删除审核N保存审核U弃审R驳回
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date comes from the server's local clock at call time, formatted as
                // year-month-day text, and not from the bill.
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                // The reviewer's opinion from the request is passed through unchanged.
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result here discards the first procedure's success code and message.
                // For example, a first return of 12 followed by -1 here gives -8286 with the audit
                // failure text, while a zero or positive result leaves the 12 and its message in
                // place.
                if (result < 0)
                {
                    ret.retCode = -8286;
                    ret.errMessage = "单据审核失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 保存并审核。
        /// 提成回冲单的存储过程有保存和保存并审核的处理，所以重写bizzbase中的保存并审核。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData SaveAndAudit()
        {
            // Only one procedure runs here, the audit one in N mode; unlike Auditing, no
            // P_Jxc_Audit call follows.
            DefaultRetData ret = base.SaveAndAudit();//本地保存BASE调用底层保存
            IHashObject parms = new HashObject();
            dbHelper.AddParameter("@cMode", "N");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionBack", out parms);//以保存审核为准
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }

        /// <summary>
        /// 取消审核。
        /// 提成回冲单的存储过程有反审核取消审核的处理，所以重写bizzbase中的取消审核。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData UnAuditing()
        {
            // Cancelling an audit sends mode D to the audit procedure, then records a U entry
            // through P_Jxc_Audit when that succeeds.
            DefaultRetData ret = base.UnAuditing();
            IHashObject parms = new HashObject();
            dbHelper.AddParameter("@cMode", "D");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            // The same positive-only guard as in Auditing.
            if (ret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");  //A审核M修改D删除审核N保存审核U弃审R驳回
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // ReAuditing also uses -8236, so only the message tells a failed cancel from a
                    // failed rejection.
                    ret.retCode = -8236;
                    ret.errMessage = "单据反审核失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 驳回。
        /// 提成回冲单的存储过程有驳回的处理，所以重写bizzbase中的驳回。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData ReAuditing()
        {
            // Rejection follows UnAuditing step for step, including mode D on the audit procedure;
            // only the P_Jxc_Audit mode R and the failure text differ.
            DefaultRetData ret = base.ReAuditing();
            IHashObject parms = new HashObject();
            dbHelper.AddParameter("@cMode", "D");				//N 保存新单据 M 修改单据 D 删除单据
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            if (ret.retCode > 0)
            {
                // R records the rejection in P_Jxc_Audit.
                dbHelper.AddParameter("@cMode", "R");  //A审核M修改D删除审核N保存审核U弃审R驳回
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    ret.retCode = -8236;
                    ret.errMessage = "单据驳回失败。";
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// 保存草稿。
        /// 提成回冲单的存储过程有保存草稿的处理，所以重写bizzbase中的保存草稿。
        /// </summary>
        /// <returns>成功返回正数，错误返回负数</returns>
        public override DefaultRetData SaveDraft()
        {
            // Drafts use their own procedure and parameter set: there is no @cMode, the bill type
            // is added, and only header, detail and serial-number XML are sent, so the commission,
            // quantity and stock XML are left out.
            DefaultRetData ret = base.SaveDraft();
            IHashObject parms = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // As in the other actions, the procedure's return value and message replace those left
            // by base.SaveDraft.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_CommissionBack", out parms);
            ret.errMessage = parms.GetValue<string>("@ErrorMessage", "");
            return ret;
        }
        #endregion
    }
}
