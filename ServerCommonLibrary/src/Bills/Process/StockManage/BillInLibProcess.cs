/*
 * Persists and audits stock-in bills by binding the process parameters to stored procedures on the
 * inherited dbHelper. Each override runs its base-class method, then binds the bill code, an
 * input/output @ErrorMessage and a set of XML payloads. It executes one procedure and overwrites
 * retCode and errMessage on the base result. Title, detail, to-out quantity and goods-stock XML go
 * to the save, unaudit and audit procedures, while serial-number XML goes only to the save,
 * unaudit and draft procedures. Auditing, UnAuditing and ReAuditing write a P_Jxc_Audit entry only
 * after the first procedure returns a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 入库单处理类
    /// </summary>
    public class BillInLibProcess : BillBaseProcess
    {     
        /// <summary>
        /// Passes the helper and bill parameters to the base class, which supplies the dbHelper and
        /// FBillProcessParams members used below.
        /// </summary>
        public BillInLibProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
 
        }

        /// <summary>
        /// Delegates validation to BillCheckFunc.CheckBillInLib with the helper given as argument.
        /// Any error message in the returned hash yields retCode -10 with that hash attached.
        /// Otherwise a default DefaultRetData is returned and the hash is discarded.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData lRetData = new DefaultRetData();
            IHashObject lretHash = BillCheckFunc.CheckBillInLib(dbHelper, FBillProcessParams);
            if (HasErrMsg(lretHash))
            {
                lRetData.retCode = -10;
                lRetData.rethash = lretHash;
                return lRetData;
            }

            return lRetData;
        }

        /// <summary>
        /// Mode "N" to P_Bill_Save_InLib, the procedure Update and Delete also use with "M" and
        /// "D".
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // Runs before binding; its result object is returned, and only retCode and errMessage
            // are overwritten afterwards.
            DefaultRetData lret = base.SaveBill();
            // Replaced by the out argument of the execute call.
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // Beyond the title and detail XML, this path binds three more payloads: to-out
            // quantities, goods stocks and serial-number detail. All seven inputs are bound in
            // every save-path mode.
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // Starts empty and is read back from the returned hash after the call.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            // The procedure's return value is stored as retCode; the audit methods below treat
            // only a value above zero as success.
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_InLib", out lretHash);
            // An absent @ErrorMessage entry yields an empty string.
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData lret = base.Update();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");


            return lret;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData lret = base.Delete();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        /// <summary>
        /// Binds the full save-path set, serial numbers included, but calls P_Bill_UnAudit_InLib;
        /// UpdateAudit and DeleteAudit do the same with "M" and "D".
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData lret = base.SaveAuditBill();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");            

            return lret;
        }

        /// <summary>
        /// Mode "M" against P_Bill_UnAudit_InLib.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData lret = base.UpdateAudit();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");            

            return lret;
        }

        /// <summary>
        /// Mode "D" against P_Bill_UnAudit_InLib.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData lret = base.DeleteAudit();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");            

            return lret;
        }

        public override DefaultRetData Auditing()
        {
            DefaultRetData lret = base.Auditing();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");
           
            // A zero or negative first result skips the audit entry and returns the procedure's
            // own code and message.
            if (lret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The server's local date, formatted year-month-day with no time.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int lavret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative P_Jxc_Audit return counts as failure; it overwrites retCode with
                // -8286 and errMessage with the audit failure text.
                if (lavret < 0)
                {
                    lret.retCode = -8286;
                    lret.errMessage = "单据审核失败。";
                    return lret;
                }
            }

            return lret;
        }

        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData lret = base.SaveAndAudit();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");

            return lret;
        }

        /// <summary>
        /// Mode "D" to P_Bill_Audit_InLib, without serial numbers, followed on a positive code by a
        /// P_Jxc_Audit entry with mode "U".
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData lret = base.UnAuditing();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");            
            
            if (lret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int lavret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative return sets retCode -8236 and the unaudit failure text.
                if (lavret < 0)
                {
                    lret.retCode = -8236;
                    lret.errMessage = "单据反审核失败。";
                    return lret;
                }
            }

            return lret;
        }

        /// <summary>
        /// Same first call as UnAuditing; only the P_Jxc_Audit mode "R" and the failure text
        /// differ.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData lret = base.ReAuditing();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");
           
            if (lret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int lavret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (lavret < 0)
                {
                    // Shares -8236 with UnAuditing, so callers distinguish the two failures by
                    // errMessage alone.
                    lret.retCode = -8236;
                    lret.errMessage = "单据驳回失败。";
                    return lret;
                }
            }

            return lret;
        }

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData lret = base.SaveDraft();
            IHashObject lretHash = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            lret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_InLib", out lretHash);
            lret.errMessage = lretHash.GetValue<string>("@ErrorMessage", "");
            
            return lret;
        }
    }
}
