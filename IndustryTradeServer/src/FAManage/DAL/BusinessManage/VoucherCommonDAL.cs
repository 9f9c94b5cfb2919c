/*
 * Wraps two voucher stored procedures, each run on its own DbHelper. GetVoucherOtherVchcode
 * returns the vchcode that P_CW_GetOneVch writes to an output parameter for the given voucher,
 * type, mode and period. GetVoucherNumber returns the whole output-parameter set from
 * P_CW_GetVchNumber, including the generated number and date.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    /// <summary>
    /// 凭证公共数据访问
    /// </summary>
    public static class VoucherCommonDAL
    {
        /// <summary>
        /// 获取相邻凭证的凭证号
        /// </summary>
        public static int GetVoucherOtherVchcode(int voucherType, int voucherNo, int mode, int vchcode, int period)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nMode", mode);
                dbHelper.AddParameter("@nCountType", voucherType);
                dbHelper.AddParameter("@nVchNo", voucherNo);
                dbHelper.AddParameter("@szEtypeID", CurrentUser.GetCurrentUserId());
                // A period of 0 means the current period from CommonFunc.GetPeriod, and a period
                // of 5 is passed as 5. The object cast lets both branches of the conditional share
                // one type.
                dbHelper.AddParameter("@nPeriod", period == 0 ? (object)CommonFunc.GetPeriod() : period);
                dbHelper.AddParameter("@nVchCode", vchcode);
                // The output parameter is registered with an empty string, and its value after the
                // call is read from outParams.
                dbHelper.AddOutputParameter("@nReturnVchcode", "");
                IHashObject outParams = new HashObject();
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetOneVch", out outParams);
                // 1 is given as the GetValue default for @nReturnVchcode.
                return outParams.GetValue<int>("@nReturnVchcode", 1);
            }
        }

        /// <summary>
        /// 获取凭证编号
        /// </summary>
        public static IHashObject GetVoucherNumber(int work, int vchtype, string date, string inStr, int vtid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nWork", work);
                dbHelper.AddParameter("@nVchtype", vchtype);
                dbHelper.AddParameter("@szDate", date);
                dbHelper.AddParameter("@szNumberin", inStr);
                dbHelper.AddParameter("@vtid", vtid);
                // Both outputs start as empty strings; the caller reads @szNumber and @szDate2
                // from the returned object.
                dbHelper.AddOutputParameter("@szNumber", string.Empty);
                dbHelper.AddOutputParameter("@szDate2", string.Empty);
                IHashObject outParams = new HashObject();
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetVchNumber", out outParams);
                return outParams;
            }
        }
    }
}
