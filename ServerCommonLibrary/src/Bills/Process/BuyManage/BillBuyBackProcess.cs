/*
 * Purchase-return bills are validated and written by turning the fields of FBillProcessParams into
 * stored-procedure calls on the shared dbHelper. Each write override first calls its base method,
 * then adds named parameters, runs one procedure and stores that procedure's return value and
 * @ErrorMessage output in the DefaultRetData produced by the base call. Save, revise and delete
 * use P_Bill_Save_BuyBack, and their audited-bill counterparts use P_Bill_UnAudit_BuyBack; in both
 * groups the @cMode letter N, M or D is the only input that differs. The audit actions use
 * P_Bill_Audit_BuyBack, and Auditing, UnAuditing and ReAuditing follow a positive result with a
 * P_Jxc_Audit record.
 */
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using System;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    /// 采购退货
    /// </summary>
    public class BillBuyBackProcess : BillBaseProcess
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dbHelper">数据库访问对象实例</param>
        /// <param name="ABillProcessParams">单据保存参数</param>
        public BillBuyBackProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        { }

        /// <summary>
        /// 单据校验
        /// </summary>
        /// <param name="dbHelper"></param>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // Validation goes through BillCheckFunc.CheckBillBuyBack using the dbHelper argument,
            // which inside this method hides the inherited dbHelper, and calls none of this
            // class's save procedures.
            DefaultRetData retData = new DefaultRetData();
            IHashObject retobj = BillCheckFunc.CheckBillBuyBack(dbHelper, FBillProcessParams);
            // When the check hash holds errors, retCode -10 marks a validation failure and the
            // whole hash is returned in rethash. With no errors, the freshly created
            // DefaultRetData is returned with nothing set on it.
            if (HasErrMsg(retobj))
            {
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
            // The base result is reused as the return object. Only retCode and errMessage are
            // overwritten below, so any other field the base call filled in is passed back as it
            // was.
            DefaultRetData retData = base.SaveBill();

            // This instance is only a placeholder; the out argument of the procedure call replaces
            // it.
            IHashObject retobj = new HashObject();
            // Mode N with P_Bill_Save_BuyBack. Update and Delete call the same procedure with M
            // and D, and the mode letter is the only input that differs between the three.
            dbHelper.AddParameter("@cMode", "N");
            // Every XML property is passed exactly as held in the parameter object, with no
            // building or checking here. Note that JsXml goes to @PayXML, ToQtyXml to @BuyToQtyXML
            // and OutQtyXml to @ToOutQtyXML.
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // @ErrorMessage is sent empty and read back as an output, so the procedure can return
            // a message text alongside its return code.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // retCode is the procedure's return value. retobj receives the output parameters, and
            // errMessage is read from them on the next line.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyBack", out retobj);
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
            // Identical to the SaveBill call except for mode M.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyBack", out retobj);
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
            // Mode D still sends every XML parameter, not just the voucher code.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyBack", out retobj);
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
            // Although this saves with mode N, it targets P_Bill_UnAudit_BuyBack. That procedure
            // is shared with UpdateAudit (M) and DeleteAudit (D), which send the same parameter
            // set.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyBack", out retobj);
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
            // Mode M against P_Bill_UnAudit_BuyBack, with the same parameters as SaveAuditBill.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyBack", out retobj);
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
            // Mode D against P_Bill_UnAudit_BuyBack.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyBack", out retobj);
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
            // The audit procedure is called with mode N. SaveAndAudit makes the identical call but
            // never writes the P_Jxc_Audit record that follows here.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            // No @SNXML is added in the four methods that call P_Bill_Audit_BuyBack, so they send
            // eight inputs plus @ErrorMessage.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyBack", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            // The audit record is written only when the audit procedure returns a positive code.
            // Zero or a negative code is returned exactly as the procedure gave it, together with
            // its error message.
            if (retData.retCode > 0)
            {
                // Mode A in P_Jxc_Audit; UnAuditing and ReAuditing use U and R with the same five
                // other inputs. These parameters are added only after the first procedure has run.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The date is the server's current local date formatted as a yyyy-MM-dd string,
                // not a date taken from the bill.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative result counts as failure. In that case retCode becomes -8286 and
                // errMessage becomes a fixed text saying the bill audit failed, replacing the
                // audit procedure's outputs. A zero or positive result keeps the audit procedure's
                // retCode and message.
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
            // Same P_Bill_Audit_BuyBack call as Auditing, but no P_Jxc_Audit record follows,
            // whatever code comes back.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyBack", out retobj);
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
            // Reversal reuses the audit procedure with mode D. ReAuditing sends exactly the same
            // inputs, so the two methods differ only in the P_Jxc_Audit mode and the failure text.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyBack", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");

            // 反审核操作
            if (retData.retCode > 0)
            {
                // Mode U records the reversal. As in Auditing, this runs only after a positive
                // code and stamps the server's current date.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // A negative record result gives -8236, the same code ReAuditing uses, so only
                    // errMessage tells the two failures apart.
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
            // Same mode D call to P_Bill_Audit_BuyBack as UnAuditing.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);
            dbHelper.AddParameter("@BuyToQtyXML", FBillProcessParams.ToQtyXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyBack", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");

            // 单据审核记录表设置
            if (retData.retCode > 0)
            {
                // Mode R records the rejection, with the operator and AuditOpinion passed as in
                // the other audit records.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // The failure text says the rejection failed. The code is shared with
                    // UnAuditing.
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
            // Drafts take no @cMode and send the voucher type instead. Only header, detail and
            // serial-number XML go to P_Bill_Draft_BuyBack.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // Result handling matches the other writes: the return value goes into retCode and
            // @ErrorMessage into errMessage.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_BuyBack", out retobj);
            retData.errMessage = retobj.GetValue<string>("@ErrorMessage", "");
            return retData;
        }
    }
}
