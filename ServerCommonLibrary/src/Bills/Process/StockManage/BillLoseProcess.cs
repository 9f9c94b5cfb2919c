/*
 * Runs each lifecycle action on a bill of the Lose kind by filling the shared dbHelper with
 * parameters from FBillProcessParams and calling a stored procedure. Every override first calls
 * the matching base method and then overwrites retCode and errMessage on the object it returns
 * with the procedure's return value and its @ErrorMessage output. Save, update and delete differ
 * only in the @cMode letter N, M or D, and the audit-side actions use the same letters. Auditing,
 * UnAuditing and ReAuditing run a second procedure, P_Jxc_Audit, only after the first call returns
 * a positive code.
 */
using System;
using ServerCommonLibrary.Common;

using Galbenia.Web.Script;
using System.Data.SqlClient;
using System.Data;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// The constructor keeps no state of its own, so every method reads the same dbHelper and
    /// FBillProcessParams that the base class holds.
    /// </summary>
    public class BillLoseProcess : BillBaseProcess
    {
        public BillLoseProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// Validation runs without touching the database procedures below. It reports failure only
        /// through retCode -10 and the error hash; when there is no error, the DefaultRetData is
        /// returned exactly as it was constructed.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData ret = new DefaultRetData();
            // The check receives the dbHelper passed in as an argument, not the instance field
            // that the other methods use.
            IHashObject error =BillCheckFunc.CheckBillLose(dbHelper, FBillProcessParams);
            if (HasErrMsg(error))
            {
                // -10 is the only code this method sets, so callers can tell a validation failure
                // apart from the procedure codes returned elsewhere.
                ret.retCode = -10;
                ret.rethash = error;
            }
            return ret;
        }

        /// <summary>
        /// Saving a new bill: the title, detail, outgoing-quantity, stock-summary and serial-number
        /// XML all go to P_Bill_Save_Lose in one call.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // Only retCode and errMessage are replaced below, so any other fields the base call
            // set on ret are passed through unchanged.
            DefaultRetData ret = base.SaveBill();
            IHashObject hash = new HashObject();

            // The mode letter tells the shared procedure which action to take: N here, M in Update
            // and D in Delete.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);//表体商品序列号，如果有的话


            // The parameter is declared input-output and starts empty, so the procedure can write
            // a message that is read back from the output hash.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The procedure's return value becomes retCode as it is, and no check is made here.
            // Callers judge success from its sign, and the audit methods treat only values above
            // zero as success.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Lose", out hash);
            // If the output hash has no @ErrorMessage entry, errMessage becomes an empty string
            // rather than null.
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Edits an existing bill. The parameters are the same as in SaveBill, but the mode is M,
        /// so VchCode has to identify a bill that is already stored.
        /// </summary>
        public override DefaultRetData Update()
        {
            DefaultRetData ret = base.Update();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);//表体商品序列号，如果有的话

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Deletes through the same save procedure with mode D. The full XML set is still sent,
        /// because the procedure takes the same parameter list for every mode.
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData ret = base.Delete();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);//表体商品序列号，如果有的话

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// The audited-bill variants of save, update and delete send the same parameters and N/M/D
        /// letters to P_Bill_UnAudit_Lose instead of P_Bill_Save_Lose.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData ret = base.SaveAuditBill();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);//表体商品序列号，如果有的话

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Mode M version of the audited-bill path, identical in shape to SaveAuditBill.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData ret = base.UpdateAudit();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);//表体商品序列号，如果有的话

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Mode D version of the audited-bill path, identical in shape to SaveAuditBill.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData ret = base.DeleteAudit();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);//表体商品序列号，如果有的话

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Auditing happens in two steps. First P_Bill_Audit_Lose runs in mode N, and only if it
        /// returns a positive code does P_Jxc_Audit record the action in mode A, together with the
        /// operator, today's date and the audit opinion.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData ret = base.Auditing();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            // None of the P_Bill_Audit_Lose calls pass @SNXML, so serial-number detail only
            // reaches the save, unaudit-path and draft procedures.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            // A zero or negative code skips the record step and returns with the first procedure's
            // code and message.
            if (ret.retCode > 0)
            {//添加审核处理
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);

                // The date comes from the server's local clock and is sent as text, so any time of
                // day is lost.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);


                // Only a negative value counts as failure here. Zero passes, and the positive code
                // from the first step is then kept.
                int rowsAffected = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (rowsAffected < 0)
                {
                    // For example, if P_Bill_Audit_Lose returns 1 and P_Jxc_Audit returns -1, the
                    // result becomes -8286 with the audit-failed message, and the first call's
                    // message is replaced.
                    ret.retCode = -8286;
                    ret.errMessage = "单据审核失败。";
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// This runs the same P_Bill_Audit_Lose mode N call as Auditing but writes no P_Jxc_Audit
        /// record, whatever code comes back.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData ret = base.SaveAndAudit();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }

        /// <summary>
        /// Reverses an audit. P_Bill_Audit_Lose runs in mode D, and if it succeeds, P_Jxc_Audit
        /// records mode U with the same operator, date and opinion fields used in Auditing.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData ret = base.UnAuditing();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            if (ret.retCode > 0)
            {//反审核处理
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);

                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int rowsAffected = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (rowsAffected < 0)
                {
                    // The failure code here is -8236, and ReAuditing uses the same code, so
                    // callers can tell the two apart only by the message.
                    ret.retCode = -8236;
                    ret.errMessage = "单据反审核失败。";
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Rejects a bill by undoing it the same way UnAuditing does, with P_Bill_Audit_Lose in
        /// mode D, and then recording mode R through P_Jxc_Audit.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData ret = base.ReAuditing();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);//出库数量XML
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);//商品汇总库存XML

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            // The rejection is recorded only when the mode D call returns a positive code.
            // Otherwise that call's own code and message are returned.
            if (ret.retCode > 0)
            {//驳回处理
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);

                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int rowsAffected = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (rowsAffected < 0)
                {
                    ret.retCode = -8236;
                    ret.errMessage = "单据驳回失败。";
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Drafts go to their own procedure. It takes the voucher type instead of a mode letter and
        /// leaves out the quantity and stock XML, so only the title, detail and serial-number data
        /// are stored.
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            DefaultRetData ret = base.SaveDraft();
            IHashObject hash = new HashObject();

            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);

            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);//表体商品序列号，如果有的话

            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // Like the other saves, the draft procedure's return value and @ErrorMessage replace
            // whatever the base SaveDraft put in ret.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_Lose", out hash);
            ret.errMessage = hash.GetValue<string>("@ErrorMessage", "");

            return ret;
        }
    }
}
