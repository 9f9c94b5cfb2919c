/*
 * Serves a department-level analysis report to the web page. GetDepartment returns department rows
 * for a drop-down grid at a given level, filtered by the current user's id. GetMtypeAnalysisData
 * turns the page's query options into stored-procedure parameters and returns the procedure's
 * result table unchanged.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis
{
    /// <summary>
    /// 部门辅助值的往来分析表服务
    /// </summary>
    public class DepartmentMtypeAnalysisService : MtypeAnalysisReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

        }

        /// <summary>
        /// 获取下拉表格底左表格
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public DataTable GetDepartment(int level)
        {
            return MtypeAnalysisDAL.GetDepartmentRowData(level, CurrentUser.GetCurrentUserId());
        }


        #region 分析表数据获取
        [WebMethod]
        public DataTable GetMtypeAnalysisData(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The boolean option is passed on as the integer 1 or 0.
                int includeUnAccount = queryParams.GetValue<bool>("IncludeUnAccount") ? 1 : 0;
                dbHelper.AddParameter("@AtypeId", queryParams.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MtypeId"));
                dbHelper.AddParameter("@IncludeUnAccount", includeUnAccount);
                // The row level is scaled by 5 into a length; for example, RowLevel 2 gives
                // @RowLen 10.
                dbHelper.AddParameter("@RowLen", queryParams.GetValue<int>("RowLevel") * 5);
                // Only the first ten characters of each date string are kept, so any part after
                // the date is dropped; a string shorter than ten characters makes Substring throw.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate").Substring(0, 10));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate").Substring(0, 10));
                // The operator is always the logged-on user, never a value from the page.
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@MtypeXml", queryParams.GetValue<string>("XTypeIdList"));
                return dbHelper.ExecuteProcedure("P_CW_GetDepartMentMtypeAnalysisData");
            }
        } 
        #endregion
    }
}
