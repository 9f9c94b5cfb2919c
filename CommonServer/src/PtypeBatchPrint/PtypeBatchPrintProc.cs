/*
 * Wraps three stored procedures for batch bill printing, each keyed by vchtype: reading grouping
 * settings, reading the bill's columns, and saving settings given as an XML string. Each call
 * opens its own DbHelper, adds parameters, runs the procedure and disposes the helper before
 * returning.
 */
using System.Data;
using ServerCommonLibrary.Common;

namespace CommonServer.PtypeBatchPrint
{
    public static class PtypeBatchPrintProc
    {
        public static DataTable GetGroupSetting(int vchtype, bool onlyGroupFields)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@OnlyGroupFields", onlyGroupFields);
                return dbHelper.ExecuteProcedure("P_BillBatchPrint_GetSetting");
            }
        }

        public static DataTable GetBillColumns(int vchtype)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                return dbHelper.ExecuteProcedure("P_BillBatchPrint_GetBillColumns");
            }
        }

        public static int SaveGroupSetting(int vchtype, string xml)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@XML", xml);
                // Returns the procedure's integer return value, not a result table.
                return dbHelper.ExecuteReturnValueProcedure("P_BillBatchPrint_SaveSetting");
            }
        }
    }
}
