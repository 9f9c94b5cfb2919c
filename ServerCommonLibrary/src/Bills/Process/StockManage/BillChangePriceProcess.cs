/*
 * Runs each lifecycle step of a price-change bill by first calling the base class step and then
 * invoking a stored procedure through the inherited dbHelper. Save, update and delete use
 * P_Bill_Save_ChangePrice, the three audit-variant saves use P_Bill_UnAudit_ChangePrice, the audit
 * family uses P_Bill_Audit_ChangePrice, and draft saving uses P_Bill_Draft_ChangePrice, each with
 * the bill code, header XML and detail XML. Every step overwrites the result's retCode and
 * errMessage with the procedure's return value and error output, keeping whatever else the base
 * step put in the result. Auditing, UnAuditing and ReAuditing also write a P_Jxc_Audit entry, but
 * only after the main procedure returns a positive code.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// Holds no state of its own; every step reads the bill from FBillProcessParams and writes
    /// through the dbHelper that the constructor hands to the base class.
    /// </summary>
    public class BillChangePriceProcess
        :BillBaseProcess
    {
        public BillChangePriceProcess(Galbenia.Web.Script.DbHelper dbHelper, TBillProcessParam ABillProcessParams) 
            :base(dbHelper, ABillProcessParams)
        {
        }


        /// <summary>
        /// Validates through BillCheckFunc using the dbHelper passed in, not the inherited one.
        /// When the check yields any error message, the code becomes ErrCheckBillFail and the whole
        /// check result travels back in rethash; otherwise a fresh default result is returned.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            var ardRet = new DefaultRetData();

            var objRet = BillCheckFunc.CheckBillChangePrice(dbHelper, FBillProcessParams);

            if (HasErrMsg(objRet))
            {
                ardRet.retCode = (int)TBillReturnCode.ErrCheckBillFail;
                ardRet.rethash = objRet;
            }

            return ardRet;
        }



        public override DefaultRetData SaveBill()
        {
            // The base step runs first and its result object is reused, so the procedure's return
            // value below replaces whatever retCode the base step set.
            var ardRet = base.SaveBill();

            IHashObject hashValue = new HashObject();

            // Mode N goes to P_Bill_Save_ChangePrice here, while Update sends M and Delete sends D
            // with the same four inputs, so only this flag tells the procedure which operation to
            // perform.
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // Bound as input-output so the procedure can write an error text back; it is read from
            // the returned hash by the same name, falling back to an empty string when absent.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }

        public override DefaultRetData Update()
        {
            var ardRet = base.Update();

            IHashObject hashValue = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }

        public override DefaultRetData Delete()
        {
            var ardRet = base.Delete();

            IHashObject hashValue = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }

        public override DefaultRetData SaveAuditBill()
        {
            // These three audit-variant saves mirror SaveBill, Update and Delete with the same N,
            // M and D flags, but call P_Bill_UnAudit_ChangePrice instead.
            var ardRet = base.SaveAuditBill();

            IHashObject hashValue = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }

        public override DefaultRetData UpdateAudit()
        {
            var ardRet = base.UpdateAudit();

            IHashObject hashValue = new HashObject();

            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }

        public override DefaultRetData DeleteAudit()
        {
            var ardRet = base.DeleteAudit();

            IHashObject hashValue = new HashObject();

            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }

        public override DefaultRetData Auditing()
        {
            var ardRet = base.Auditing();

            IHashObject hashValue = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");
            // The audit log is written only when the audit procedure returns a positive code; zero
            // or a negative code returns that code and message unchanged without logging.
            if (ardRet.retCode > 0)
            {
                // This second batch of parameters is bound only after the first procedure has run,
                // with mode A here, U in UnAuditing and R in ReAuditing; the date is the server's
                // current local date formatted as year-month-day with no time part.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative log result replaces the successful audit code with ErrAuditFail and a
                // fixed message, even though the audit procedure has already run; zero or positive
                // keeps the audit procedure's code and message.
                if (ret < 0)
                {
                    ardRet.retCode = (int)TBillReturnCode.ErrAuditFail;
                    ardRet.errMessage = "单据审核失败。";
                    return ardRet;
                }
            }

            return ardRet;
        }

        public override DefaultRetData SaveAndAudit()
        {
            // Unlike Auditing, this sends mode N to the audit procedure and writes no P_Jxc_Audit
            // entry, whatever the return code.
            var ardRet = base.SaveAndAudit();

            IHashObject hashValue = new HashObject();

            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }

        public override DefaultRetData UnAuditing()
        {
            var ardRet = base.UnAuditing();

            IHashObject hashValue = new HashObject();

            // Mode D on the audit procedure; a positive return then logs mode U to P_Jxc_Audit,
            // and a negative log result becomes ErrUnAuditFail.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");
            if (ardRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    ardRet.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    ardRet.errMessage = "单据反审核失败。";
                    return ardRet;
                }
            }

            return ardRet;
        }


        public override DefaultRetData ReAuditing()
        {
            var ardRet = base.ReAuditing();

            IHashObject hashValue = new HashObject();

            // Sends the same mode D call as UnAuditing; only the log mode R and the failure
            // message differ.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");
            if (ardRet.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int ret = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (ret < 0)
                {
                    ardRet.retCode = (int)TBillReturnCode.ErrUnAuditFail;
                    ardRet.errMessage = "单据驳回失败。";
                    return ardRet;
                }
            }

            return ardRet;
        }

        public override DefaultRetData SaveDraft()
        {
            var ardRet =  base.SaveDraft();

            IHashObject hashValue = new HashObject();

            // Draft saving passes the bill type in place of a mode flag, calling its own procedure
            // with the same bill code, XML and error-output parameters.
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            ardRet.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_ChangePrice", out hashValue);
            ardRet.errMessage = hashValue.GetValue<string>("@ErrorMessage", "");

            return ardRet;
        }
    }
}
