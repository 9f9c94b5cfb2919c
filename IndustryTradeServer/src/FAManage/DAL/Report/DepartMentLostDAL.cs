/*
 * Static data-access helpers that each open a fresh DbHelper inside a using block, run one query
 * and return the resulting DataTable, so no connection or state is shared between calls. The
 * department and Mtype lookups send the current user's id as @OperatorId. The lost-data method
 * runs the SQL text it is given unchanged. The comparison method passes a mode, an inclusive
 * period range and a boolean flag to its procedure.
 */
using System.Data;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.Report {
    public static class DepartMentLostDAL {
        public static DataTable GetDepartMent() {
            using (DbHelper db = AppUtils.CreateDBHelper()) {
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                DataTable dt = db.ExecuteProcedure("P_CW_GetDepartMent");
                return dt;
            }
        }

        public static DataTable GetMtype() {
            using (DbHelper db = AppUtils.CreateDBHelper()) {
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                DataTable dt = db.ExecuteProcedure("P_CW_GetMtype");
                return dt;
            }
        }

        public static DataTable GetDepartMentLostData(string sql) {
            using (DbHelper db = AppUtils.CreateDBHelper()) {
                DataTable dt = db.ExecuteSQL(sql);
                return dt;
            }
        }

        public static DataTable GetBusinessAccountCompareBookData(int mode, int startPeriod, int endPeriod, bool isContainHanpend) {
            using (DbHelper db = AppUtils.CreateDBHelper()) {
                db.AddParameter("@lMode", mode);
                db.AddParameter("@nPeriodBegin", startPeriod);
                db.AddParameter("@nPeriodEnd", endPeriod);
                // The boolean isContainHanpend is sent under the parameter name @nZero.
                db.AddParameter("@nZero", isContainHanpend);

                DataTable dt = db.ExecuteProcedure("P_XIWA_CompareYWCW");
                return dt;
            }
        }
    }
}
