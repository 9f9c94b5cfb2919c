/*
 * Runs the purchase-order bill actions (check, save, modify, delete, audit, unaudit, reject and
 * draft) by calling stored procedures through the shared dbHelper. Each override first calls the
 * matching base method, then adds its parameters to dbHelper and runs a procedure. The procedure's
 * return value and its @ErrorMessage output replace the retCode and errMessage of the base result.
 * A one-letter @cMode picks the branch inside a procedure. Auditing, UnAuditing and ReAuditing run
 * P_Jxc_Audit as a second step, but only when the first procedure returns a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    /// 采购订单单据处理
    /// </summary>
    public class BillBuyOrderProcess : BillBaseProcess
    {
        /// <summary>
        /// Hands both arguments to BillBaseProcess; the dbHelper and FBillProcessParams members
        /// used by the methods below are not declared here, so they come from that base.
        /// </summary>
        public BillBuyOrderProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// Uses the dbHelper passed in, not the inherited one. If the check finds no error message,
        /// the DefaultRetData comes back as constructed, so the caller gets its default code.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData ret = new DefaultRetData();
            // The check routine returns a hash of findings for the whole bill; HasErrMsg decides
            // whether any of them counts as an error.
            IHashObject hashRet = BillCheckFunc.CheckBillBuyOrder(dbHelper, FBillProcessParams);
            if (HasErrMsg(hashRet))
            {
                // -10 marks a failed check, and rethash passes every finding back so the caller
                // can show them all.
                ret.retCode = -10;
                ret.rethash = hashRet;
            }
            return ret;
        }

        #region 保存功能

        /// <summary>
        /// Saves a new purchase order: mode N on P_Bill_Save_BuyOrder, sending the header XML and
        /// the detail XML together.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            DefaultRetData ret = base.SaveBill();

            // This instance is never read, because the out argument at the execute call must
            // replace it.
            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // Input-output so the procedure can write a message back; it starts empty, and the
            // read below falls back to "" if the key is absent.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // The procedure's return value replaces the retCode from base.SaveBill, so any code
            // set there is lost.
            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;
        }


        /// <summary>
        /// Same call as SaveBill, but mode M asks the procedure to modify the existing bill
        /// identified by VchCode.
        /// </summary>
        public override DefaultRetData Update()
        {
            DefaultRetData ret = base.Update();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;
        }


        /// <summary>
        /// Mode D deletes through the same procedure; the XML parameters are still sent, so the
        /// parameter list matches the N and M calls.
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData ret = base.Delete();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;
        }

        #endregion 保存功能



        #region 审核功能

        /// <summary>
        /// The three audit-side save methods (this one, UpdateAudit and DeleteAudit) send N, M or D
        /// to P_Bill_UnAudit_BuyOrder instead of the plain save procedure.
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData ret = base.SaveAuditBill();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;

        }


        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData ret = base.UpdateAudit();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;
        }


        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData ret = base.DeleteAudit();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;
        }


        /// <summary>
        /// Two steps. P_Bill_Audit_BuyOrder runs with mode N. If it succeeds, P_Jxc_Audit records
        /// the audit with mode A, the operator, the current date and the audit opinion.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData ret = base.Auditing();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");

            // Only a positive code counts as success here. For example, a return of 1 leads on to
            // P_Jxc_Audit, while 0 or -1 returns at once with the first procedure's code and
            // @ErrorMessage.
            if (ret.retCode > 0)
            {
                // A new set of parameters for the second procedure; it takes the bill type and
                // operator instead of the XML.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Uses the server's local clock and keeps only the date part, as a year-month-day
                // string.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int dbRetCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // Only a negative result fails; a return of 0 from P_Jxc_Audit keeps the positive
                // code from the first step.
                if (dbRetCode < 0)
                {
                    // Overwrites both the code and the procedure's message, so the caller sees
                    // -8286 with a fixed audit-failed text.
                    ret.retCode = -8286;
                    ret.errMessage = "单据审核失败。";
                    return ret;
                }
            }
            return ret;
        }


        /// <summary>
        /// Only one step: mode N on P_Bill_Audit_BuyOrder. Unlike Auditing, no P_Jxc_Audit record
        /// is written.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData ret = base.SaveAndAudit();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;

        }


        /// <summary>
        /// Runs P_Bill_Audit_BuyOrder with mode D. If that returns a positive code, P_Jxc_Audit is
        /// called with mode U to log the unaudit.
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData ret = base.UnAuditing();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");

            if (ret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int dbRetCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (dbRetCode < 0)
                {
                    // A failed unaudit log replaces the code with -8236 and a fixed unaudit-failed
                    // message.
                    ret.retCode = -8236;
                    ret.errMessage = "单据反审核失败。";
                    return ret;
                }
            }

            return ret;
        }


        /// <summary>
        /// Has the same first step as UnAuditing (mode D on P_Bill_Audit_BuyOrder). Only the log
        /// mode differs: R records a rejection instead of an unaudit.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData ret = base.ReAuditing();

            IHashObject hashRet = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");

            if (ret.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int dbRetCode = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (dbRetCode < 0)
                {
                    // Uses the same -8236 code as UnAuditing, so callers can tell the two failures
                    // apart only by the message text.
                    ret.retCode = -8236;
                    ret.errMessage = "单据驳回失败。";
                    return ret;
                }
            }
            return ret;
        }


        #endregion 审核功能




        #region 草稿功能

        public override DefaultRetData SaveDraft()
        {
            DefaultRetData ret = base.SaveDraft();

            IHashObject hashRet = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_BuyOrder", out hashRet);
            ret.errMessage = hashRet.GetValue("@ErrorMessage", "");
            return ret;

        }

        #endregion



    }


}
