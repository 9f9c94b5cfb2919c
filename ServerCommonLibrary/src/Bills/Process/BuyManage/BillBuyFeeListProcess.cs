/*
 * Carries a bill through save, edit, delete, audit and draft steps by pairing each BillBaseProcess
 * override with a stored procedure call. Each override first calls its base method to get the
 * DefaultRetData it returns. It then puts the voucher code and the title and detail XML on the
 * shared dbHelper, runs one BuyFeeList procedure, and copies that procedure's return value and
 * @ErrorMessage output into the result. Auditing, UnAuditing and ReAuditing add a second step:
 * after a positive first result they call P_Jxc_Audit, and a negative result from that call
 * replaces the outcome with a fixed error code and message.
 */
using System;
using System.Transactions;
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;
using ServerCommonLibrary.Bills.Process;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    /// <summary>
    /// Holds no fields of its own. It works through the dbHelper and FBillProcessParams members of
    /// BillBaseProcess, which receive what the constructor passes to the base.
    /// </summary>
    public class BillBuyFeeListProcess : BillBaseProcess
    {
        public BillBuyFeeListProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// The dbHelper parameter hides the inherited member of the same name, so validation runs
        /// on the helper the caller supplies. When HasErrMsg finds an error in the checker's hash,
        /// the result gets retCode -10 and carries the hash itself so the caller can read the
        /// details. Otherwise the new DefaultRetData is returned without changes.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData retData = new DefaultRetData();
            IHashObject retHash = BillCheckFunc.CheckBillBuyFeeList(dbHelper, FBillProcessParams);
            if (HasErrMsg(retHash))
            {
                retData.retCode = -10;
                retData.rethash = retHash;
            }

            return retData;
        }

        /// <summary>
        /// Sends mode "N" to P_Bill_Save_BuyFeeList. Update and Delete call the same procedure with
        /// "M" and "D", and the three methods differ only in that letter.
        /// </summary>
        public override DefaultRetData SaveBill()
        {
            // The base result is used only as the object to return; the procedure call below
            // overwrites its retCode and errMessage.
            DefaultRetData retData = base.SaveBill();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // @ErrorMessage goes out as an empty input-output parameter so the procedure can fill
            // it. GetValue then falls back to "" if the output hash has no such key.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// Uses the same call as SaveBill but with mode "M", and sends the full title and detail
        /// XML again together with the voucher code.
        /// </summary>
        public override DefaultRetData Update()
        {
            DefaultRetData retData = base.Update();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// Mode "D" still sends TitleXml and DetailXml, so the procedure receives the same four
        /// inputs in every mode.
        /// </summary>
        public override DefaultRetData Delete()
        {
            DefaultRetData retData = base.Delete();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// Sends mode "N" to P_Bill_UnAudit_BuyFeeList, not to the save procedure. UpdateAudit and
        /// DeleteAudit call the same procedure with "M" and "D".
        /// </summary>
        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData retData = base.SaveAuditBill();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// Calls the same procedure as SaveAuditBill but with mode "M".
        /// </summary>
        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData retData = base.UpdateAudit();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// Calls the same procedure as SaveAuditBill but with mode "D"; the XML is sent even in
        /// this mode.
        /// </summary>
        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData retData = base.DeleteAudit();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// Runs in two steps. First it calls P_Bill_Audit_BuyFeeList with mode "N". Only if that
        /// returns a value above zero does it call P_Jxc_Audit with mode "A", the voucher type, the
        /// operator, today's date and the audit opinion.
        /// </summary>
        public override DefaultRetData Auditing()
        {
            DefaultRetData retData = base.Auditing();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");

            // Zero counts as failure here. With a first result of 0 or -3, for example, the code
            // and message from the first step are returned as they are, and P_Jxc_Audit is not
            // called.
            if (retData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                // Uses the local date of the machine running this code, formatted as
                // year-month-day with no time of day.
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative P_Jxc_Audit result replaces the first step's code and message with
                // -8286 and a fixed failure text. A result of zero or above keeps the first step's
                // values. The first procedure has already run by this point, and this method takes
                // no step to reverse it.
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
        /// Calls P_Bill_Audit_BuyFeeList with mode "N", as Auditing does. It returns straight after
        /// that call, so it never calls P_Jxc_Audit.
        /// </summary>
        public override DefaultRetData SaveAndAudit()
        {
            DefaultRetData retData = base.SaveAndAudit();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }

        /// <summary>
        /// Sends mode "D" to the audit procedure. After a positive result it calls P_Jxc_Audit with
        /// mode "U".
        /// </summary>
        public override DefaultRetData UnAuditing()
        {
            DefaultRetData retData = base.UnAuditing();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");

            if (retData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                // A negative result gives -8236. ReAuditing uses the same code, so callers can
                // tell the two failures apart only by the message text.
                if (result < 0)
                {
                    retData.retCode = -8236;
                    retData.errMessage = "单据反审核失败。";
                    return retData;
                }
            }
            return retData;
        }

        /// <summary>
        /// The first step is the same as in UnAuditing: the audit procedure with mode "D".
        /// ReAuditing differs only in calling P_Jxc_Audit with mode "R" and in its failure text.
        /// </summary>
        public override DefaultRetData ReAuditing()
        {
            DefaultRetData retData = base.ReAuditing();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");

            if (retData.retCode > 0)
            {
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    retData.retCode = -8236;
                    retData.errMessage = "单据驳回失败。";
                    return retData;
                }
            }
            return retData;
        }

        /// <summary>
        /// Passes the voucher type where every other call passes a mode letter, and calls
        /// P_Bill_Draft_BuyFeeList.
        /// </summary>
        public override DefaultRetData SaveDraft()
        {
            DefaultRetData retData = base.SaveDraft();

            IHashObject output = new HashObject();
            dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Draft_BuyFeeList",
                out output);
            retData.errMessage = output.GetValue<string>("@ErrorMessage", "");
            return retData;
        }
    }
}
