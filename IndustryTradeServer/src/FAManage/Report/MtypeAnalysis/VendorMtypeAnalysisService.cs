/*
 * Serves a vendor-by-Mtype analysis report. GetVendor returns vendor rows for one tree level,
 * limited by the current user id, from MtypeAnalysisDAL. GetMtypeAnalysisData maps the query
 * object onto the parameters of P_CW_GetVendorMtypeAnalysisData and returns its table.
 */
using IndustryTradeServer.FAManage.Common;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis
{
    public class VendorMtypeAnalysisService : MtypeAnalysisReportParentService
    {
        /// <summary>
        /// 为此服务执行初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();            
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetVendor(int level)
        {
            // Unlike GetEmployee in the employee report, this lookup also passes the current user
            // id to the DAL.
            return MtypeAnalysisDAL.GetVendorRowData(level, CurrentUser.GetCurrentUserId());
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
                // RowLen is five per level, for example RowLevel 1 gives 5.
                db.AddParameter("@RowLen", queryParams.GetValue<int>("RowLevel")*5);
                // Only the first 10 characters of each date are sent; a shorter string makes
                // Substring throw.
                db.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate").Substring(0,10));
                db.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate").Substring(0,10));
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId()); 

                // The id list is passed unchanged as @MtypeXml.
                db.AddParameter("@MtypeXml", queryParams.GetValue<string>("XTypeIdList"));

                return db.ExecuteProcedure("P_CW_GetVendorMtypeAnalysisData");
            }
        }
    }
}
