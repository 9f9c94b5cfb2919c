/*
 * Mtype analysis report services. The abstract parent looks up Mtype rows by level and an account
 * path through MtypeAnalysisDAL. The department subclass runs P_CW_GetMtypeDepartMentAnalysisData
 * with parameters taken from the query hash and the current user.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using CommonServer.Report;
using System.Data;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis
{
    public abstract class MtypeAnalysisReportParentService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetMtype(int level, string mtypeId)
        {
            return MtypeAnalysisDAL.GetMtypeRowData(level, mtypeId);
        }

        [WebMethod]
        public DataTable GetAtypePath(string atypeId)
        {
            return MtypeAnalysisDAL.GetAtypePath(atypeId);
        }
    }
    public class MtypeDepartmentAnalysisService:MtypeAnalysisReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public DataTable GetMtypeAnalysisData(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The boolean flag is handed to the procedure as 1 or 0.
                int includeUnAccount = queryParams.GetValue<bool>("IncludeUnAccount") ? 1 : 0;
                dbHelper.AddParameter("@AtypeId", queryParams.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MtypeId"));
                dbHelper.AddParameter("@IncludeUnAccount", includeUnAccount);
                // Each level takes five characters of a type id, so RowLevel 3 becomes @RowLen 15.
                dbHelper.AddParameter("@RowLen", queryParams.GetValue<int>("RowLevel") * 5);
                // Keeps only the first ten characters, a date-only prefix such as yyyy-MM-dd, and
                // drops any time part. A string shorter than ten characters makes Substring throw.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate").Substring(0, 10));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate").Substring(0, 10));
                // The operator comes from the current session user, not from queryParams.
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@XtypeXml", queryParams.GetValue<string>("XTypeIdList"));
                // The using block disposes the helper once the procedure's table has been
                // returned.
                return dbHelper.ExecuteProcedure("P_CW_GetMtypeDepartMentAnalysisData");
            }
        }
    }
  
}
