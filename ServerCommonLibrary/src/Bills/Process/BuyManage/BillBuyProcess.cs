/*
 * Runs each purchase-bill action by passing the bill's XML payloads from FBillProcessParams to a
 * stored procedure through the inherited dbHelper. The procedure's return value and its
 * @ErrorMessage output are turned into a DefaultRetData. Every override except CheckBill first
 * calls its base implementation, then builds a parameter list, and then executes one procedure.
 * The stored procedure's return code and message take the place of the base result's retCode and
 * errMessage. Auditing, UnAuditing and ReAuditing make a second call to P_Jxc_Audit only when the
 * first procedure returns a positive code. CheckBill only validates, through BillCheckFunc, and
 * touches no procedure here.
 */
using System;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    /// 采购业务进销存单据处理类
    /// </summary>
    public class BillBuyProcess : BillBaseProcess
    {
        /// <summary>
        /// Adds no state of its own; both arguments go straight to the base class, and the other
        /// methods read dbHelper and FBillProcessParams from the base rather than from this class.
        /// </summary>
        public BillBuyProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) :
            base(dbHelper, ABillProcessParams)
        {
        }

        #region 单据存储、审核、反审核基础处理

        /// <summary>
        /// The dbHelper parameter hides the inherited member of the same name, so validation runs
        /// against whichever helper the caller passes in, not the instance's own.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData defaultRetData = new DefaultRetData();

            // Validation of the purchase bill is delegated to BillCheckFunc.CheckBillBuy, which
            // receives the same parameter set that the save procedures later serialise; its result
            // hash carries any messages it produced.
            IHashObject hashTemp = BillCheckFunc.CheckBillBuy(dbHelper, FBillProcessParams);

            // When HasErrMsg finds messages, the whole hash is returned in rethash so the caller
            // can show the details. If it finds none, the freshly created DefaultRetData comes
            // back with nothing assigned to it.
            if (HasErrMsg(hashTemp))
            {
                defaultRetData.retCode = (int)TBillReturnCode.ErrCheckBillFail;
                defaultRetData.rethash = hashTemp;
            }

            return defaultRetData;
        }

        /// <summary>
        /// Saves a new, unaudited purchase bill through P_Bill_Save_Buy. The base SaveBill runs
        /// first, but its retCode and errMessage are overwritten below by the procedure's results.
        /// Any other fields the base set stay as they were.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            DefaultRetData defaultRetData = base.SaveBill();

            IHashObject hashTemp = new HashObject();

            // P_Bill_Save_Buy serves SaveBill, Update and Delete alike. The parameter list is
            // identical in all three, and only @cMode differs: N for add, M for modify, D for
            // delete.
            dbHelper.AddParameter("@cMode", "N");                             // 增加模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml); // 进销存串号管理
            // @ErrorMessage is an input-output parameter seeded with an empty string, so the
            // procedure can write a message back into it.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");            // 错误信息

            // The procedure's return value becomes retCode, and its output parameters are
            // delivered into hashTemp through the out argument. This replaces the HashObject
            // created above.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Buy", out hashTemp);
            // The message is looked up by the parameter name including the @ prefix, with "" given
            // as the fallback value.
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData defaultRetData = base.Update();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "M");           // 修改模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml); // 进销存串号管理
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;

        }

        public override DefaultRetData Delete()
        {
            DefaultRetData defaultRetData = base.Delete();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "D");           // 删除模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml); // 进销存串号管理
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Sends the same parameter set as SaveBill but to P_Bill_UnAudit_Buy, in add mode N.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData defaultRetData = base.SaveAuditBill();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "N");                             // 增加模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml); // 进销存串号管理
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");            // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// P_Bill_UnAudit_Buy counterpart of Update, in modify mode M, with the same XML payloads.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData defaultRetData = base.UpdateAudit();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "M");           // 修改模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml); // 进销存串号管理
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;

        }

        /// <summary>
        /// P_Bill_UnAudit_Buy counterpart of Delete, in delete mode D.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData defaultRetData = base.DeleteAudit();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "D");           // 删除模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);       // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);  // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml); // 进销存串号管理
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");          // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Auditing takes two steps: P_Bill_Audit_Buy in mode N, then, on success, an audit record
        /// written through P_Jxc_Audit. The second call's failure overrides the first call's
        /// result.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData defaultRetData = base.Auditing();

            IHashObject hashTemp = new HashObject();

            // Unlike the save paths, the P_Bill_Audit_Buy calls send no @SNXML parameter.
            dbHelper.AddParameter("@cMode", "N");                              // 增加模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            // Only a positive return code counts as success here. A result of 0 or below skips the
            // audit record and returns the procedure's own code and message unchanged.
            if (defaultRetData.retCode > 0)
            {
                // Mode A marks an audit entry for P_Jxc_Audit. The date is today's date on the
                // server's local clock, formatted as a date-only year-month-day string, and the
                // opinion text comes from AuditOpinion.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int code = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                // Example: P_Bill_Audit_Buy returns 5, but P_Jxc_Audit returns -1. retCode then
                // becomes ErrAuditFail and the fixed failure message replaces whatever
                // @ErrorMessage held. A return of 0 or more keeps the 5.
                if(code < 0)
                {
                    defaultRetData.retCode = (int)TBillReturnCode.ErrAuditFail;
                    defaultRetData.errMessage = "单据审核失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;

        }

        /// <summary>
        /// Sends exactly the parameters of Auditing's first step to P_Bill_Audit_Buy, but writes no
        /// P_Jxc_Audit record afterwards.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData defaultRetData = base.SaveAndAudit();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "N");                              // 增加模式 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);         // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        /// <summary>
        /// Reverses an audit by calling P_Bill_Audit_Buy in mode D. On a positive return it records
        /// the reversal in P_Jxc_Audit with mode U.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData defaultRetData = base.UnAuditing();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "D");                          // 反审核 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);     // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            // As in Auditing, a return of zero or below leaves the first procedure's code and
            // message as the result, and no record is written.
            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int code = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                // A negative P_Jxc_Audit result is reported as ErrUnAuditFail with a fixed
                // unaudit-failure message. The positive code from P_Bill_Audit_Buy is discarded.
                if (code < 0)
                {
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据反审核失败。";
                    return defaultRetData;
                }

            }

            return defaultRetData;
        }

        /// <summary>
        /// The first step is identical to UnAuditing, mode D against P_Bill_Audit_Buy. This method
        /// differs only in the P_Jxc_Audit mode R and in its failure message.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData defaultRetData = base.ReAuditing();

            IHashObject hashTemp = new HashObject();

            dbHelper.AddParameter("@cMode", "D");                          // 反审核 
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);             // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);   // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml); // 单据明细XML
            dbHelper.AddParameter("@PayXML", FBillProcessParams.JsXml);       // 账款结算XML
            dbHelper.AddParameter("@BuyOrderToQtyXML", FBillProcessParams.ToQtyXml); // 采购订单回写数量XML
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);     // 发货通知回写数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml); // 商品基础库存信息数量XML
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            if (defaultRetData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int code = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

                // A failure here reuses ErrUnAuditFail, so callers can only tell it apart from an
                // UnAuditing failure by the message text.
                if(code < 0)
                {
                    defaultRetData.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    defaultRetData.errMessage = "单据驳回失败。";
                    return defaultRetData;
                }
            }

            return defaultRetData;

        }

        #endregion

        #region 单据草稿相关操作

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData defaultRetData = base.SaveDraft();

            IHashObject hashTemp = new HashObject();

            // Draft saving sends only the type, ID, index, detail and serial-number XML. The pay,
            // order write-back, notice write-back and stock XML are not passed to this procedure.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType); // 单据类型
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);     // 单据ID
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);    // 单据索引XML
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);   // 单据明细XML
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml); // 进销存串号管理
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");           // 错误信息

            // Same result handling as the other single-procedure paths: the return value becomes
            // retCode and @ErrorMessage becomes errMessage.
            defaultRetData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Buy", out hashTemp);
            defaultRetData.errMessage = hashTemp.GetValue("@ErrorMessage", "");

            return defaultRetData;
        }

        #endregion
    }
}
