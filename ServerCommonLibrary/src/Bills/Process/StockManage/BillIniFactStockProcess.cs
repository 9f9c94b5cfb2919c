/*
 * Maps each action on an initial fact-stock bill to a stored-procedure call on the shared
 * dbHelper, following the same pattern as the build-split handler but with different procedures
 * and payloads. Each override calls its base method and queues parameters from FBillProcessParams.
 * It then runs one procedure and copies the return value and the @ErrorMessage output into the
 * result. Plain saves go to P_Bill_Save_IniFact, the audit-bill variants to
 * P_Bill_UnAudit_IniFact, and the audit actions to P_Bill_Audit_IniFact. Audit, unaudit and reject
 * add a P_Jxc_Audit entry once the first procedure returns a positive code, and no
 * outgoing-quantity XML is sent anywhere.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// Declares no fields. Every method works through the inherited dbHelper and FBillProcessParams
    /// supplied to the base constructor.
    /// </summary>
    public class BillIniFactStockProcess : BillBaseProcess
    {
        public BillIniFactStockProcess(DbHelper dbHelper, TBillProcessParam aBillProcessParams)
            : base(dbHelper, aBillProcessParams)
        {
        }

        /// <summary>
        /// Same contract as the build-split check, but validated by
        /// BillCheckFunc.CheckBillIniFactStock against the dbHelper argument. When errors are
        /// found, retCode is set to -10 and the error hash is returned in rethash; otherwise the
        /// new result comes back unchanged.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            var result = new DefaultRetData();
            IHashObject error = BillCheckFunc.CheckBillIniFactStock(dbHelper, FBillProcessParams);
            if (this.HasErrMsg(error))
            {
                result.retCode = -10;
                result.rethash = error;
            }
            return result;
        }

        #region 数据库操作
        
        public override DefaultRetData SaveBill()
        {
            // Keeps the object returned by the base call. Only retCode and errMessage are set from
            // the procedure below.
            var result = base.SaveBill();
            IHashObject retHashData = new HashObject();

            // Modes N, M and D on P_Bill_Save_IniFact separate save, update and delete. The rest
            // of the parameter set is identical across all three methods.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // StocksXml is sent under the name @FactGoodsXML here, whereas the build-split
            // procedures receive it as @GoodsStocksXML.
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The out argument replaces retHashData, and @ErrorMessage is read from it. A missing
            // key yields an empty message through the GetValue default.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Update()
        {
            var result = base.Update();
            IHashObject retHashData = new HashObject();

            // Mode M on the same procedure, with the same six inputs as SaveBill.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Delete()
        {
            var result = base.Delete();
            IHashObject retHashData = new HashObject();

            // Mode D still sends the full title, detail, fact-goods and serial-number XML.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// SaveAuditBill, UpdateAudit and DeleteAudit use P_Bill_UnAudit_IniFact with the same six
        /// inputs. They pass modes N, M and D respectively.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            var result = base.SaveAuditBill();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }
        public override DefaultRetData UpdateAudit()
        {
            var result = base.UpdateAudit();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // Result handling matches SaveBill: the return value becomes retCode and the output
            // message becomes errMessage.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }
        public override DefaultRetData DeleteAudit()
        {
            var result = base.DeleteAudit();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }



        /// <summary>
        /// Makes two calls. First P_Bill_Audit_IniFact runs with mode N, without serial-number XML.
        /// Then, only on a positive code, P_Jxc_Audit runs with mode A, the bill type, the
        /// operator, the current server date and the audit opinion.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            var result = base.Auditing();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            // For example, a return of 0 or -3 from the first procedure skips the entry, and that
            // code and its message are returned unchanged.
            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // -8286 replaces the code only when P_Jxc_Audit returns a negative value. A return
                // of 0 still leaves the first procedure's positive code in the result.
                int retRecNum = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (retRecNum < 0)
                {
                    result.retCode = -8286;
                    result.errMessage = "单据审核失败。";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Same first call as Auditing, mode N on P_Bill_Audit_IniFact, but no P_Jxc_Audit entry
        /// follows.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            var result = base.SaveAndAudit();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// Mode D on P_Bill_Audit_IniFact, followed on a positive code by a P_Jxc_Audit entry with
        /// mode U. A negative entry result maps to -8236.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            var result = base.UnAuditing();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int retRecNum = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (retRecNum < 0)
                {
                    result.retCode = -8236;
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Issues the same first call as UnAuditing. Only the entry mode R and the failure message
        /// differ, and both failure cases share -8236.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            var result = base.ReAuditing();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniFact", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            if (result.retCode > 0)
            {
                // The entry parameters repeat those of Auditing apart from the mode, so all three
                // audit-style actions record operator, date and opinion the same way.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                int retRecNum = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (retRecNum < 0)
                {
                    result.retCode = -8236;
                    result.errMessage = "单据驳回失败。";
                    return result;
                }
            }
            return result;
        }
        #endregion
    }
}
