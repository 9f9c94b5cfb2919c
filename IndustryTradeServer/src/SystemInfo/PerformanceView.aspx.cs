/*
 * Shows the slowest modules from the long-query log, using each module's highest average time and
 * listing them in descending order.
 */
using Galbenia.Configuration;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SystemInfo {
    public class PerformanceViewService : PageService {
        /// <summary>
        /// Read once per process from app settings; false limits the list to the top eight modules.
        /// </summary>
        private static readonly bool showAll = AppSettings.GetBool("CMSQ.PerformanceShowAll", false);
        
        public override void Initialize() {
            base.Initialize();

            using (var dbHelper = AppUtils.CreateDBHelper()) {
                Context["data"] = dbHelper.ExecuteSQL($@"SELECT {(showAll ? "" : "TOP 8")} ModuleName, Max(AverageTime) AS AverageTime FROM T_GBL_LongTimeQueryLog_BS
                    GROUP BY ModuleName ORDER BY Max(AverageTime) DESC");
            }
        }
    }
}
