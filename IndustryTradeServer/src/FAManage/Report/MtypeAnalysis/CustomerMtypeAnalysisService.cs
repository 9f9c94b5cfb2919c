/*
 * Page service for the project-by-counterparty analysis report. GetCustomer returns counterparty
 * rows for a given level and the current operator through MtypeAnalysisDAL. GetMtypeAnalysisData
 * turns the client's query object into stored procedure parameters and returns the procedure's
 * table.
 */
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis
{
    /// <summary>
    /// 项目往来分析表页面服务
    /// </summary>
    public class CustomerMtypeAnalysisService : MtypeAnalysisReportParentService
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取往来单位行数据
        /// </summary>
        /// <param name="level">往来单位级次</param>
        /// <returns>往来单位行数据</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetCustomer(int level)
        {
            return MtypeAnalysisDAL.GetCustomerRowData(level, CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// 往来单位分析
        /// </summary>
        /// <param name="queryParams">查询参数</param>
        /// <returns>结果</returns>
        [WebMethod]
        public DataTable GetMtypeAnalysisData(IHashObject queryParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The boolean flag is sent to the procedure as 1 or 0.
                int includeUnAccount = queryParams.GetValue<bool>("IncludeUnAccount") ? 1 : 0;

                db.AddParameter("@AtypeId", queryParams.GetValue<string>("atypeid"));
                db.AddParameter("@MtypeId", queryParams.GetValue<string>("MtypeId"));
                db.AddParameter("@IncludeUnAccount", includeUnAccount);

                // The level is multiplied by 5 before it is sent as @RowLen; for example, RowLevel
                // 3 gives 15.
                db.AddParameter("@RowLen", queryParams.GetValue<int>("RowLevel") * 5);
                // Substring(0, 10) keeps only the first ten characters, so a value like
                // "yyyy-MM-ddTHH:mm:ss" becomes "yyyy-MM-dd". A string shorter than ten characters
                // throws ArgumentOutOfRangeException, and a null one throws
                // NullReferenceException.
                db.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate").Substring(0, 10));
                db.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate").Substring(0, 10));
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                db.AddParameter("@MtypeXml", queryParams.GetValue<string>("XTypeIdList"));

                // The DbHelper is disposed by the using block after the procedure's table is
                // returned.
                return db.ExecuteProcedure("P_CW_GetCustomerMtypeAnalysisData");
            }
        }
    }
}
