/*
 * Chooses which stored procedure computes a bill's voucher code and runs it on a shared DbHelper
 * command. GetNextVchCode clears the command's parameters and then switches on Vchtype to one of
 * the private helpers. Each helper adds its own parameters to that same command and returns the
 * procedure's return value. Every helper sets @cMode the same way: "A" when Debugger.IsActivated
 * or the user has the UI.AllowAddBill limit, and "F" otherwise. The helpers are private and are
 * called only from GetNextVchCode, so they rely on its clearing step. A zero result keeps the code
 * already held in the parameter object.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills
{
    public class BillNextVchCommon
    {
        /// <summary>
        /// The same helper serves every lookup. GetNextVchCode resets its Command's parameter
        /// collection, and the chosen helper then fills it.
        /// </summary>
        protected DbHelper dbHelper;

        protected TBillNextVchParam FBillNextVchParam;
        protected int AJxcPeriod = 0;

        /// <summary>
        /// Stores the arguments as given, with no validation. A null helper or parameter object
        /// only fails once GetNextVchCode runs.
        /// </summary>
        public BillNextVchCommon(DbHelper AdbHelper, TBillNextVchParam ABillNextVchParam, int jxcPeriod)
        {
            dbHelper = AdbHelper;
            FBillNextVchParam = ABillNextVchParam;
            AJxcPeriod = jxcPeriod;
        }

        /// <summary>
        /// Passes straight through to the parameter object's Vchcode rather than keeping a separate
        /// field, so the caller and this class always see the same value.
        /// </summary>
        public int VchCode
        {
            get
            {
                return FBillNextVchParam.Vchcode;
            }
            set
            {
                FBillNextVchParam.Vchcode = value;
            }
        }

        /// <summary>
        /// Returns the code from the procedure chosen for the bill's Vchtype, or the current
        /// Vchcode when that procedure returns 0. It is virtual, so a subclass can replace the
        /// whole dispatch.
        /// </summary>
        public virtual int GetNextVchCode()
        {
            int result = 0;
            // This is the only reset before a helper adds parameters. Without it, parameters from
            // an earlier call on the same command would stay beside the new ones.
            dbHelper.Command.Parameters.Clear();
            // Any Vchtype not listed below falls to the default lookup, whose procedure name can
            // differ per type.
            switch (FBillNextVchParam.Vchtype)
            {
                case 81:
                case 82:
                    result = GetInvoiceVchCode();
                    break;
                case 142:
                case 143:
                    result = GetXunJiaVchCode();
                    break;
                case 146:
                case 147:
                    result = GetCheckVchCode();
                    break;
                case 201:
                    result = GetIniGoodsStockVchCode();
                    break;
                case 202:
                    result = GetIniFactStockVchCode();
                    break;
                case 203:
                    result = GetIniCommissionVchCode();
                    break;
                case 204:
                    result = GetIniArApVchCode();
                    break;
                case 206:
                    result = GetIniProduceVchCode();
                    break;
                case 207:
                    result = GetIniConsignVchCode();
                    break;
                // These four vchtypes share the production procedure.
                case 170:
                case 171:
                case 180:
                case 181:
                    result = GetProduceVchCode();
                    break;
                default:
                    result = GetLastNextVch();
                    break;
            }
            // Zero is treated as no code found. For example, with Vchcode 120 a return of 0 gives
            // 120, while a return of 135 gives 135. Negative returns pass through unchanged.
            return result == 0 ? FBillNextVchParam.Vchcode : result;
        }

        /// <summary>
        /// Takes the procedure name from GlobalStaticParams for this Vchtype and falls back to
        /// p_jxc_GetLastNextVch when that name is null or empty.
        /// </summary>
        private int GetLastNextVch()
        {
            bool isAdd = false;
            string lastNextVchProc = GlobalStaticParams.GetBillNextLastVchcodeProcName(FBillNextVchParam.Vchtype);
            if (string.IsNullOrEmpty(lastNextVchProc)) lastNextVchProc = "p_jxc_GetLastNextVch";
            // When the debugger flag is on, the permission check is skipped and "A" is always
            // sent.
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", AJxcPeriod);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            dbHelper.AddParameter("@BillType", FBillNextVchParam.BillType);
            // The procedure's return value goes back to GetNextVchCode, which tests it for zero.
            return dbHelper.ExecuteReturnValueProcedure(lastNextVchProc);
        }

        /// <summary>
        /// Sends the same parameters as the default lookup, but always runs p_sc_GetLastNextVch,
        /// whatever name is configured for the type.
        /// </summary>
        private int GetProduceVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", AJxcPeriod);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            dbHelper.AddParameter("@BillType", FBillNextVchParam.BillType);
            return dbHelper.ExecuteReturnValueProcedure("p_sc_GetLastNextVch");
        }

        private int GetInvoiceVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            // Both branches add the same @lMode value; only @cMode differs.
            if (isAdd)
            {
                dbHelper.AddParameter("@cMode", "A");
                dbHelper.AddParameter("@lMode", FBillNextVchParam.BillType);

            }
            else
            {
                dbHelper.AddParameter("@cMode", "F");
                dbHelper.AddParameter("@lMode", FBillNextVchParam.BillType);
            }
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", AJxcPeriod);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("p_sc_GetLastNextInvoiceVch");
        }

        private int GetXunJiaVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", AJxcPeriod);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_XunJia_GetLastNextVch");
        }

        /// <summary>
        /// Handles vchtypes 146 and 147. It has the same shape as the XunJia lookup but calls a
        /// different procedure.
        /// </summary>
        private int GetCheckVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", AJxcPeriod);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_Bill_GetCheckLastNextVch");
        }

        private int GetIniGoodsStockVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            // The period is fixed at 0 here whatever jxcPeriod the constructor received.
            dbHelper.AddParameter("@nPeriod", 0);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_Bill_GetLastNextVch_IniGoodsStock");
        }

        /// <summary>
        /// Handles vchtype 202, with the same parameters as the goods-stock lookup.
        /// </summary>
        private int GetIniFactStockVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", 0);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_Bill_GetLastNextVch_IniFactStock");
        }

        /// <summary>
        /// Handles vchtype 203, with the same parameters and period 0.
        /// </summary>
        private int GetIniCommissionVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", 0);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_Bill_GetLastNextVch_IniCommission");
        }

        /// <summary>
        /// Handles vchtype 204, with the same parameters and period 0.
        /// </summary>
        private int GetIniArApVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", 0);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_Bill_GetLastNextVch_IniArAp");
        }

        /// <summary>
        /// Handles vchtype 206. Vchtype 205 is not listed in the switch, so it goes to the default
        /// lookup.
        /// </summary>
        private int GetIniProduceVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", 0);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_Bill_GetLastNextVch_IniProduce");
        }

        /// <summary>
        /// Handles vchtype 207, with the same parameters and period 0.
        /// </summary>
        private int GetIniConsignVchCode()
        {
            bool isAdd = false;
            if (Debugger.IsActivated) isAdd = true;
            else isAdd = CommonFunc.GetLimit("UI.AllowAddBill");
            if (isAdd) dbHelper.AddParameter("@cMode", "A");
            else dbHelper.AddParameter("@cMode", "F");
            dbHelper.AddParameter("@nMode", FBillNextVchParam.Type);
            dbHelper.AddParameter("@nVchtype", FBillNextVchParam.Vchtype);
            dbHelper.AddParameter("@nVchcode", FBillNextVchParam.Vchcode);
            dbHelper.AddParameter("@nPeriod", 0);
            dbHelper.AddParameter("@InuptNo", CurrentUser.GetCurrentUserName());
            return dbHelper.ExecuteReturnValueProcedure("P_Bill_GetLastNextVch_IniConsign");
        }
    }
}
