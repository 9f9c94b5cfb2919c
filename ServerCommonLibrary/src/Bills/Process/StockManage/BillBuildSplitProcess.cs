/*
 * Maps each action on a build-split stock bill to a stored-procedure call on the shared dbHelper.
 * Every database override first calls its base method and keeps the returned DefaultRetData. It
 * then queues named parameters taken from FBillProcessParams, runs one procedure, and copies the
 * procedure's return value into retCode and its @ErrorMessage output into errMessage. Save, update
 * and delete go to P_Bill_Save_BuildSplit, the audit-bill variants to P_Bill_UnAudit_BuildSplit,
 * the audit actions to P_Bill_Audit_BuildSplit, and drafts to P_Bill_Draft_BuildSplit. Audit,
 * unaudit and reject then write an entry through P_Jxc_Audit, but only after the first procedure
 * returned a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 配装拆分单业务处理
    /// </summary>
    public class BillBuildSplitProcess : BillBaseProcess
    {
        /// <summary>
        /// Hands both arguments to BillBaseProcess unchanged. The class declares no fields, so
        /// every method below works through the dbHelper and FBillProcessParams it inherits.
        /// </summary>
        public BillBuildSplitProcess(DbHelper dbHelper, TBillProcessParam aBillProcessParams)
            : base(dbHelper, aBillProcessParams)
        {
        }

        /// <summary>
        /// Validation goes through BillCheckFunc.CheckBillBuildSplit using the dbHelper passed in,
        /// not the inherited one. When HasErrMsg reports messages, retCode becomes -10 and the
        /// whole error hash is returned in rethash. With no errors, the freshly created result is
        /// returned untouched.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            var result = new DefaultRetData();
            IHashObject error = BillCheckFunc.CheckBillBuildSplit(dbHelper, FBillProcessParams);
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
            // The base result object is reused. Only retCode and errMessage are overwritten below,
            // so any other field the base call set stays in the returned object.
            var result = base.SaveBill();
            IHashObject retHashData = new HashObject();

            // SaveBill, Update and Delete call the same procedure and differ only in this mode: N
            // here, M in Update and D in Delete. The procedure itself tells the three apart.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            // @ErrorMessage goes in empty and is read back after execution. If the procedure
            // leaves no value under that key, the GetValue default makes errMessage an empty
            // string.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // retCode is the procedure's return value. Because retHashData is an out argument, it
            // is replaced by the call, and the HashObject created above is never read.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Update()
        {
            var result = base.Update();
            IHashObject retHashData = new HashObject();

            // Same seven parameters and procedure as SaveBill; only the mode changes, to M.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        public override DefaultRetData Delete()
        {
            var result = base.Delete();
            IHashObject retHashData = new HashObject();

            // Mode D still sends the full title, detail, stock and serial-number XML, exactly as
            // modes N and M do.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// SaveAuditBill, UpdateAudit and DeleteAudit all target P_Bill_UnAudit_BuildSplit. They
        /// pass modes N, M and D respectively, with the same seven parameters SaveBill uses.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            var result = base.SaveAuditBill();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }
        /// <summary>
        /// Mode M on P_Bill_UnAudit_BuildSplit. The code and message are taken from the procedure
        /// the same way as in SaveBill.
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            var result = base.UpdateAudit();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }
        /// <summary>
        /// Mode D on P_Bill_UnAudit_BuildSplit, completing the N, M, D set of the audit-bill
        /// variants.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            var result = base.DeleteAudit();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }



        public override DefaultRetData Auditing()
        {
            var result = base.Auditing();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            // A zero or negative code skips the second call. That code and the procedure's own
            // message are returned as they are.
            if (result.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                // The second call sends the bill type and operator, which the first call does not.
                // The bill is still identified by VchCode, here under the lower-case name
                // @nvchcode.
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // The entry date is the server's local current date in yyyy-MM-dd form, not a date
                // from the bill.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);

                // Only a negative return from P_Jxc_Audit replaces the result, with -8286 and a
                // fixed message; a return of 0 counts as success. For example, if the first call
                // returns 5 and this one returns -1, the caller sees -8286 instead of 5.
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
        /// Calls P_Bill_Audit_BuildSplit with mode N, like Auditing, but writes no P_Jxc_Audit
        /// entry. Its result is therefore just the procedure's code and message.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            var result = base.SaveAndAudit();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }

        /// <summary>
        /// Mode D on P_Bill_Audit_BuildSplit, then, on a positive code, a P_Jxc_Audit entry with
        /// mode U carrying the same operator, date and opinion fields as Auditing.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            var result = base.UnAuditing();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplit", out retHashData);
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
                    // A negative entry result gives -8236. ReAuditing uses the same code, so only
                    // errMessage separates the two failures.
                    result.retCode = -8236;
                    result.errMessage = "单据反审核失败。";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Makes exactly the same first call as UnAuditing, mode D with the same six inputs. The
        /// two methods differ only in the P_Jxc_Audit mode, R here instead of U, and in the failure
        /// message.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            var result = base.ReAuditing();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@ToOutQtyXML", FBillProcessParams.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXML", FBillProcessParams.StocksXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            if (result.retCode > 0)
            {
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

        #region 其他（草稿保存）
        
        public override DefaultRetData SaveDraft()
        {
            var result = base.SaveDraft();
            IHashObject retHashData = new HashObject();

            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // Same result handling as the other procedures: the return value becomes retCode and
            // the @ErrorMessage output becomes errMessage, empty when absent.
            result.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_BuildSplit", out retHashData);
            result.errMessage = retHashData.GetValue("@ErrorMessage", "");
            return result;
        }
        #endregion
    }
}
