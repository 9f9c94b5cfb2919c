/*
 * Serves an Mtype analysis report by customer. GetMtypeAnalysisData maps the query object onto the
 * parameters of P_CW_GetMtypeCustomerAnalysisData and returns its table on a DbHelper used only
 * for that call.
 */
using IndustryTradeServer.FAManage.Common;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis
{
    public class MtypeCustomerAnalysisService : MtypeAnalysisReportParentService
    {
        /// <summary>
        /// 为此服务执行初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();            
        }


        [WebMethod]
        public DataTable GetMtypeAnalysisData(IHashObject queryParams)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The bool flag goes to the procedure as the integer 1 or 0.
                int include = queryParams.GetValue<bool>("IncludeUnAccount") ? 1 : 0;

                db.AddParameter("@AtypeId", queryParams.GetValue<string>("atypeid"));
                db.AddParameter("@MtypeId",queryParams.GetValue<string>("MtypeId"));
                db.AddParameter("@IncludeUnAccount", include);
                // RowLen is five per level, for example RowLevel 2 gives 10.
                db.AddParameter("@RowLen", queryParams.GetValue<int>("RowLevel")*5);
                // Only the first 10 characters of each date are sent; a shorter string makes
                // Substring throw.
                db.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate").Substring(0,10));
                db.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate").Substring(0,10));                
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                // Here the id list goes in as @XtypeXml, not @MtypeXml as in the employee and
                // vendor-by-Mtype reports.
                db.AddParameter("@XtypeXml", queryParams.GetValue<string>("XTypeIdList"));

                return db.ExecuteProcedure("P_CW_GetMtypeCustomerAnalysisData");
            }
        }
    }
}
