/*
 * Wraps the bookkeeping database calls: reading the voucher-type list, running the voucher-number
 * continuity procedure, and running the procedure that posts accounts for a date and number range.
 * Each method opens its own DbHelper in a using block, binds parameters, runs one statement or
 * procedure and returns what it yields. The methods share no state and need no call order.
 */
using System.Linq;

using Galbenia.XiWa;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;


namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    /// <summary>
    /// 记账处理
    /// </summary>
    public static class RecordationNewDAL
    {
 
        /// <summary>
        /// 获取前置凭证类型
        /// </summary>
        public static DataTable GetVoucherType()
        {
            using (DbHelper oDB = AppUtils.CreateDBHelper())
            {
                // The group number comes from the "vtGroupNo" system setting, so only voucher
                // types in that group are listed.
                int GroupNo = AppUtils.ToInt32(CommonFunc.GetSysValue("vtGroupNo"));

                // The union adds a blank option with value 0; ordering by value sorts it ahead of
                // any positive vtid.
                string sql = @"select 0 as value, '' as text 
                                union all 
                                select vtid as value, vtName as text from T_GBL_VoucherType where GroupNo = @GroupNo order by value";

                oDB.AddParameter("@GroupNo", GroupNo);

                return oDB.ExecuteSQL(sql);
            }
        }

        #region 不断号

        /// <summary>
        /// 1:不断号
        /// </summary>
        public static IHashObject VoucherNoContinue(string StartDate, string EndDate, int lSNumber, int lENumber,int i2)
        {
            using (DbHelper oDB = AppUtils.CreateDBHelper())
            {
                IHashObject iret = new HashObject();

                oDB.AddParameter("@Prm_StartDate", StartDate);
                oDB.AddParameter("@Prm_EndDate", EndDate);
                oDB.AddParameter("@Prm_SNumber", lSNumber);
                oDB.AddParameter("@Prm_ENumber", lENumber);
                oDB.AddParameter("@Prm_CountType", i2);

                // Output parameters are seeded with 0 and read back after the call by their "@"
                // names.
                oDB.AddOutputParameter("@Prm_VchRow", 0);
                oDB.AddOutputParameter("@Prm_AppCode", 0);
                oDB.AddOutputParameter("@Prm_Month", 0);

                IHashObject prms = new HashObject();
                int iResult = oDB.ExecuteOutputParameterProcedureAndReturnValue("P_CW_VoucherNoContinue;1",out prms);

                // The procedure's return value and outputs are copied under keys without the "@"
                // prefix, so callers read "Prm_VchRow" rather than "@Prm_VchRow".
                iret["returnValue"] = iResult;
                iret["Prm_VchRow"] = prms["@Prm_VchRow"];
                iret["Prm_AppCode"] = prms["@Prm_AppCode"];
                iret["Prm_Month"] = prms["@Prm_Month"];


                return iret;
            }
        }
        #endregion

        /// <summary>
        /// 5
        /// </summary>
        public static IHashObject KeepAllAccounts(string StartDate, string EndDate, int lSNumber, int lENumber,int lVchCount)
        {
            using (DbHelper oDB = AppUtils.CreateDBHelper())
            {
                // Mode is always 1 here, and the operator is the current user's name.
                oDB.AddParameter("@Prm_Mode", 1);
                oDB.AddParameter("@Prm_OperateID", CurrentUser.GetCurrentUserName());
                oDB.AddParameter("@Prm_StartDate", StartDate);
                oDB.AddParameter("@Prm_EndDate", EndDate);
                oDB.AddParameter("@Prm_SNumber", lSNumber);
                oDB.AddParameter("@Prm_ENumber", lENumber);
                oDB.AddParameter("@Prm_CountType", lVchCount);
                oDB.AddOutputParameter("@Prm_AllVchRow", 0);
                oDB.AddOutputParameter("@Prm_VchRow", 0);
                oDB.AddOutputParameter("@Prm_AppCode", 0);
                // The error-message output is seeded with an empty string rather than 0.
                oDB.AddOutputParameter("@prm_ErrorMsg", "");

                IHashObject prms = new HashObject();
                // The return value is dropped; callers get only the output hash, keyed with "@"
                // names.
                oDB.ExecuteOutputParameterProcedureAndReturnValue("P_CW_KeepAllAccounts", out prms);
                return prms;
            }
        }
 
    }
}
