/*
 * Runs queries for the accounting-subject analysis. Two helpers run a raw SQL string, either for a
 * table or only for its effect. P_CW_XAtypeFXParted calls the stored procedure of that name with
 * the current user and two caller values. Each method opens its own DbHelper and disposes it
 * before returning.
 */
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.FAManage.DAL.Report
{
    /// <summary>
    /// 科目分析
    /// </summary>
    public static class AtypeAnalysisDAL
    { 
        public static DataTable SqlOpen(string sql)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The result is returned from inside the using block, so db is disposed after the
                // table has been read.
                return db.ExecuteSQL(sql);
            }
        }

        public static void SqlExec(string sql)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                 db.ExecuteNonQuerySQL(sql);
            }
        }


        /// <summary>
        /// 核算项目分析
        /// </summary>
        public static DefaultProcReturnValue P_CW_XAtypeFXParted(IHashObject param)
        {
            DefaultProcReturnValue retValue = new DefaultProcReturnValue();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@prm_AccountType", param.GetValue<string>("prm_AccountType"));
                dbHelper.AddParameter("@Prm_AtypeSQL", param.GetValue<string>("Prm_AtypeSQL"));
                int returnVal;
                // The procedure's return value comes back through returnVal and is stored with the
                // table, so callers check retCode as well as the rows.
                DataTable dt = dbHelper.ExecuteProcedureAndReturnValue("P_CW_XAtypeFXParted", out returnVal);
                retValue.retCode = returnVal;
                retValue.retDataTable = dt;
            }

            return retValue;
        }

    }
}
