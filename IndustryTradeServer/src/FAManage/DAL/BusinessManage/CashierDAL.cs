/*
 * Wraps two cashier procedures. GetCashier returns the P_CW_GetCashier rows for a date range and
 * cashier. Cashier runs P_CW_Cashier on one voucher and returns its status and message. Each call
 * opens and disposes its own DbHelper.
 */
using System;
using System.Data;

using Galbenia.Web.Script;

using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    public static class CashierDAL
    {
        public static DataTable GetCashier(string startDate, string endDate, int cashier, string summFlat, int ii_checkVoucherNo)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@prm_StartDate", startDate);
                dbHelper.AddParameter("@prm_EndDate", endDate);
                dbHelper.AddParameter("@prm_Cashier", cashier);
                dbHelper.AddParameter("@prm_SummFlat", summFlat);
                dbHelper.AddParameter("@ii_checkVoucherNo", ii_checkVoucherNo);

                return dbHelper.ExecuteProcedure("P_CW_GetCashier");
            }
        }

        public static HashObject Cashier(string mode, int vchCode, string szCashier, string szMessage)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                HashObject hmreturnValue = new HashObject();

                dbHelper.AddParameter("@cMode", mode);
                dbHelper.AddParameter("@nVchcode", vchCode);
                dbHelper.AddParameter("@szCashier", szCashier);
                // The message comes back through this output parameter and is read from the output
                // hash after the call.
                dbHelper.AddOutputParameter("@szMessage", szMessage);

                IHashObject output;
                int iRet = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_Cashier", out output);
                hmreturnValue.Add("returnValue", iRet);
                hmreturnValue.Add("szMessage", output.GetValue("@szMessage", ""));
                // A negative return value skips the log. Mode "c" or "C" logs CashierSign and any
                // other mode logs CashierUnSign, both against voucher vchCode.
                if (iRet >= 0)
                {
                    CommonFunc.OperationLog(mode.ToUpper() == "C" ? "CashierSign" : "CashierUnSign", 125, vchCode);
                }
                return hmreturnValue;
            }
        }
    }
}
