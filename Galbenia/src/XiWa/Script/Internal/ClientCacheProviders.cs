/*
 * Supplies client-cache data from three sources: skins loaded from the SkinConfig JSON store,
 * report info keyed by procedure name, and the self-defined data types. The report and data-type
 * providers query the database only when XWSettings.UseXiWa3 is set. Before each query they call
 * XWTableManager for its table, and the DbHelper is disposed when the query is done.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;

namespace Galbenia.XiWa.Script.Internal
{
    /// <summary>The skins saved by SkinConfigService.</summary>
    internal class SkinConfigClientCacheProvider : IClientCacheProvider
    {
        public object GetData()
        {
            return new UIConfigJsonFileStore("SkinConfig").LoadData("Skin");
        }
    }

    /// <summary>The custom reports: procedure name → report info, the system reports included.</summary>
    internal class CustomReportConfigCacheProvider : IClientCacheProvider
    {
        public object GetData()
        {
            // System reports go in first, so a table row with the same procedure name replaces the
            // system entry.
            HashObject reports = new HashObject();
            if (XWSettings.SystemReports != null)
            {
                foreach (var report in XWSettings.SystemReports) reports[report.Key] = report.Value;
            }
            // Without UseXiWa3 only the system reports are returned, and the database is not
            // opened.
            if (!XWSettings.UseXiWa3) return reports;
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                XWTableManager.CreateCustomReport(dbHelper);
                foreach (DataRow row in dbHelper.ExecuteSQL("select ProcedureName, ReportInfo from xw_CustomReport").Rows)
                {
                    reports[row["ProcedureName"].ToString()] = row["ReportInfo"];
                }
            }
            return reports;
        }
    }

    /// <summary>The self-defined data types that are not deleted.</summary>
    internal class SelfDataTypeClientCacheProvider : IClientCacheProvider
    {
        public object GetData()
        {
            // An empty list, not null, is returned when UseXiWa3 is off.
            if (!XWSettings.UseXiWa3) return new HashObjectList();
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                XWTableManager.CreateSelfDataType(dbHelper);
                return dbHelper.Select("select _Id, Name from xw_SelfDataType where deleted = 0");
            }
        }
    }
}
