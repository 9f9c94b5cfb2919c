/*
 * Initial commission bill operations: a rule check plus save, update, delete and several audit
 * transitions, each mapped onto one of three stored procedures. Every write operation queues the
 * same five inputs and an in-out @ErrorMessage on the shared DbHelper, with a one-letter @cMode
 * choosing the action. It then runs the procedure and copies its return value and @ErrorMessage
 * into the result. When that return value is positive, Auditing, UnAuditing and ReAuditing run a
 * second procedure with voucher type, operator, current date and audit opinion. If that second
 * call returns a negative value, they replace the result with a fixed code and message.
 */
using System;
using System.Data;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
    /// <summary>
    /// 初期佣金单
    /// </summary>
    public class BillIniCommissionProcess : BillBaseProcess
    {        
        public BillIniCommissionProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {

        }

        /// <summary>
        /// 检测单据规则返回警告信息列表
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            // HasErrMsg scans the hash from BillCheckFunc for a non-empty list or table, depending
            // on retDataTable. When one is found, the result gets retCode -10 and the whole hash
            // in rethash; otherwise the default result comes back unchanged. The check runs
            // through the DbHelper argument, not the field.
            DefaultRetData retData = new DefaultRetData();
            IHashObject data = BillCheckFunc.CheckBillIniCommission(dbHelper,FBillProcessParams);
            if (this.HasErrMsg(data))
            {
                retData.retCode = -10;
                retData.rethash = data;
            }
            return retData;
        }

        public override DefaultRetData SaveBill()
        {
            DefaultRetData retData = base.SaveBill();
            IHashObject hash = new HashObject();
            // Parameters are queued on the helper before the execute call below. Mode N goes to
            // P_Bill_Save_IniCom with all three XML payloads; Update and Delete call the same
            // procedure with M and D.
            dbHelper.AddParameter("@cMode", "N"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            // This in-out parameter is seeded with an empty string so the procedure can write an
            // error text into it. The text is read back from the output hash after the call.
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            // retCode is the procedure's return value unchanged, and errMessage is read from the
            // output hash with an empty-string default.
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");
            return retData;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData retData = base.Update();
            IHashObject hash = new HashObject();
            // Same call as SaveBill, with mode M instead of N.
            dbHelper.AddParameter("@cMode", "M"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");
            return retData;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData retData = base.Delete();
            IHashObject hash = new HashObject();
            // Mode D still sends all three XML payloads along with the voucher code.
            dbHelper.AddParameter("@cMode", "D"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");
            return retData;
        }

        public override DefaultRetData SaveAuditBill()
        {
            DefaultRetData retData = base.SaveAuditBill();
            IHashObject hash = new HashObject();
            // The audited-state variants send the same N/M/D modes, but to P_Bill_UnAudit_IniCom
            // instead of the save procedure.
            dbHelper.AddParameter("@cMode", "N"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");
            return retData;
        }

        public override DefaultRetData UpdateAudit()
        {
            DefaultRetData retData = base.UpdateAudit();
            IHashObject hash = new HashObject();
            dbHelper.AddParameter("@cMode", "M"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");
            return retData;
        }

        public override DefaultRetData DeleteAudit()
        {
            DefaultRetData retData = base.DeleteAudit();

            IHashObject hash = new HashObject();
            dbHelper.AddParameter("@cMode", "D"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");

            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_UnAudit_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");
            return retData;
        }

        public override DefaultRetData Auditing()
        {
            DefaultRetData retData = base.Auditing();

            IHashObject hash = new HashObject();
            // First step: mode N through P_Bill_Audit_IniCom, the same call SaveAndAudit makes on
            // its own.
            dbHelper.AddParameter("@cMode", "N"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");

            // The audit record is written only when the first procedure returned a positive value;
            // a zero or negative code is returned as is, with its @ErrorMessage. Example: a return
            // of 12 leads to P_Jxc_Audit. If that returns -1, the result becomes -8286 with a
            // fixed failure message. If it returns 0 or more, retCode stays 12 and the first
            // message is kept.
            if (retData.retCode > 0)
            {               
                // New parameters are queued for the second procedure: mode A, and the voucher code
                // under the name @nvchcode. The date is today's local date formatted yyyy-MM-dd,
                // and the message is the audit opinion.
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // The first procedure's code and message are overwritten, so the caller sees
                    // only this fixed code and text.
                    retData.retCode = -8286;
                    retData.errMessage = "单据审核失败。";
                    return retData;
                }
            }

            return retData;
        }

        public override DefaultRetData SaveAndAudit()
        {
            // Unlike Auditing, only the bill procedure runs here, and no P_Jxc_Audit record is
            // written.
            DefaultRetData retData = base.SaveAndAudit();

            IHashObject hash = new HashObject();
            dbHelper.AddParameter("@cMode", "N"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");
            return retData;
        }

        public override DefaultRetData UnAuditing()
        {
            DefaultRetData retData = base.UnAuditing();

            IHashObject hash = new HashObject();
            // Unaudit reuses P_Bill_Audit_IniCom with mode D. ReAuditing makes the identical first
            // call and differs only in the second step.
            dbHelper.AddParameter("@cMode", "D"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");

            if (retData.retCode > 0)
            {
                // Mode U records the unaudit through P_Jxc_Audit, with the same voucher, type,
                // operator, date and opinion inputs that Auditing sends with A.
                dbHelper.AddParameter("@cMode", "U");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
                int result = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");
                if (result < 0)
                {
                    // ReAuditing uses the same code -8236 on failure, so the message is the only
                    // thing that tells the two failures apart.
                    retData.retCode = -8236;
                    retData.errMessage = "单据反审核失败。";
                    return retData;
                }
            }
            return retData;
        }

        public override DefaultRetData ReAuditing()
        {
            DefaultRetData retData = base.ReAuditing();

            IHashObject hash = new HashObject();
            dbHelper.AddParameter("@cMode", "D"); //N-新增 M-修改 D-删除
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddParameter("@CommissionXML", FBillProcessParams.CommissionXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Audit_IniCom", out hash);
            retData.errMessage = hash.GetValue("@ErrorMessage", "");

            if (retData.retCode > 0)
            {
                // Mode R records the rejection. A negative result replaces the outcome with -8236
                // and the rejection failure message, as in UnAuditing.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
                dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
                dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@szDate", DateTime.Now.ToString("yyyy-MM-dd"));
                dbHelper.AddParameter("@szMessage", this.FBillProcessParams.AuditOpinion);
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
    }
}
