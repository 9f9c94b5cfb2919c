/*
 * Serves an Mtype analysis report by employee. GetEmployee returns employee rows for one tree
 * level from MtypeAnalysisDAL. GetMtypeAnalysisData maps the query object onto the parameters of
 * P_CW_GetEmployeeMtypeAnalysisData and returns its table on a DbHelper used only for that call.
 */
using IndustryTradeServer.FAManage.Common;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis
{
    public class EmployeeMtypeAnalysisService : MtypeAnalysisReportParentService
    {
        /// <summary>
        /// 为此服务执行初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();            
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetEmployee(int level)
        {
            return MtypeAnalysisDAL.GetEmployeeRowData(level);
        }


        [WebMethod]
        public DataTable GetMtypeAnalysisData(IHashObject queryParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The bool flag goes to the procedure as the integer 1 or 0.
                int include = queryParams.GetValue<bool>("IncludeUnAccount") ? 1 : 0;

                db.AddParameter("@AtypeId", queryParams.GetValue<string>("atypeid"));
                db.AddParameter("@MtypeId", queryParams.GetValue<string>("MtypeId"));
                db.AddParameter("@IncludeUnAccount", include);
                // RowLen is five per level, for example RowLevel 3 gives 15.
                db.AddParameter("@RowLen", queryParams.GetValue<int>("RowLevel")*5);
                // Both dates keep only their first 10 characters, the yyyy-MM-dd part when a time
                // follows. A string shorter than 10 characters makes Substring throw.
                db.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate").Substring(0, 10));
                db.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate").Substring(0, 10));
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                // XTypeIdList is passed as @MtypeXml without any change.
                db.AddParameter("@MtypeXml", queryParams.GetValue<string>("XTypeIdList"));


                return db.ExecuteProcedure("P_CW_GetEmployeeMtypeAnalysisData");
            }
        }
    }
}
