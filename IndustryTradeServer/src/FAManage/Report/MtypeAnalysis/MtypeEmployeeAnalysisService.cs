/*
 * A web method that maps client query values and the current user to the parameters of one stored
 * procedure and returns the procedure's result table.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis
{
    public class MtypeEmployeeAnalysisService : MtypeAnalysisReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public DataTable GetMtypeAnalysisData(IHashObject queryParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The boolean flag is sent to the procedure as the integer 1 or 0.
                int IncludeUnAccount = queryParams.GetValue<bool>("IncludeUnAccount") ? 1 : 0;

                db.AddParameter("@AtypeId", queryParams.GetValue<string>("atypeid"));
                db.AddParameter("@MtypeId", queryParams.GetValue<string>("MtypeId"));
                db.AddParameter("@IncludeUnAccount", IncludeUnAccount);
                // RowLevel is scaled by 5 into a length; for example, level 2 gives @RowLen 10.
                db.AddParameter("@RowLen",queryParams.GetValue<int>("RowLevel") *5);
                // Only the first 10 characters of each date string are passed, which drops any
                // time part. A string shorter than 10 characters makes Substring throw.
                db.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate").Substring(0, 10));
                db.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate").Substring(0, 10));
                // The operator id comes from the current user on the server, not from the client's
                // parameters.
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                db.AddParameter("@XtypeXml", queryParams.GetValue<string>("XTypeIdList"));

                return db.ExecuteProcedure("P_CW_GetMtypeEmployeeAnalysisData");   
            }
        }
    }
}
