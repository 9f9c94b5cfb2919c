/*
 * Reads Atype data for the balance report. GetAtypeClass lists the Atype classes using its own
 * connection. GetAtypeBalance maps the report's query hash onto the P_CW_GetAtypeBalance
 * parameters, using a helper that the caller owns and disposes.
 */
using System.Data;

using Galbenia.Web.Script;

using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.DAL.Report
{
    public static class AtypeBalanceDAL
    {
        public static DataTable GetAtypeClass()
        {
            string szSql = "select TypeID, FullName from dbo.T_CW_AtypeClass";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(szSql);
            }

        }

        public static DataTable GetAtypeBalance(DbHelper dbHelper, IHashObject queryParams)
        {
            // The helper is supplied by the caller and may still hold parameters from an earlier
            // command, so they are cleared before this set is added.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@BeginAtypeId", queryParams.GetValue<string>("BeginAtypeId"));
            dbHelper.AddParameter("@EndAtypeId", queryParams.GetValue<string>("EndAtypeId"));
            dbHelper.AddParameter("@OnlyEndAtype", queryParams.GetValue<int>("OnlyEndAtype"));
            dbHelper.AddParameter("@BeginAtypeLevel", queryParams.GetValue<int>("BeginAtypeLevel"));
            dbHelper.AddParameter("@EndAtypeLevel", queryParams.GetValue<int>("EndAtypeLevel"));
            dbHelper.AddParameter("@Currency", queryParams.GetValue<int>("Currency"));
            // The hash key "mode" feeds the procedure's @DisplayMode; the other keys match their
            // parameter names.
            dbHelper.AddParameter("@DisplayMode", queryParams.GetValue<int>("mode"));
            dbHelper.AddParameter("@AtypeClassId", queryParams.GetValue<string>("AtypeClassId"));
            dbHelper.AddParameter("@BeginPeriod", queryParams.GetValue<int>("BeginPeriod"));
            dbHelper.AddParameter("@EndPeriod", queryParams.GetValue<int>("EndPeriod"));
            // The two totals are passed as doubles, while the levels, periods and flags are passed
            // as ints.
            dbHelper.AddParameter("@GreaterThanTotal", queryParams.GetValue<double>("GreaterThanTotal"));
            dbHelper.AddParameter("@LessThanTotal", queryParams.GetValue<double>("LessThanTotal"));
            dbHelper.AddParameter("@IncludeUnAccount", queryParams.GetValue<int>("IncludeUnAccount"));
            dbHelper.AddParameter("@NotShowNoAccrual", queryParams.GetValue<int>("NotShowNoAccrual"));
            dbHelper.AddParameter("@NotShowNoData", queryParams.GetValue<int>("NotShowNoData"));
            // The operator id comes from the session, not from queryParams.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_CW_GetAtypeBalance");

        }
    }
}
