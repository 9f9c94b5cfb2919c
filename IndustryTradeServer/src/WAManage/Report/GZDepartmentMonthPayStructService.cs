/*
 * Serves the report of department monthly pay structure. Initialize sets report function 1901, an
 * empty department filter and single-page mode before running the base setup. GetGridData returns
 * a paging source that calls P_XIWA_GetGZDepartmentMonthStruct with the item, the department and
 * the account year taken from the query parameters.
 */
using System.Data;
using System.Data.Common;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.WAManage.Report
{
    public class GZDepartmentMonthPayStructService : GatherReportParentService
    {
        #region 障碍方法

        public override void Initialize()
        {
            // These values are assigned before base.Initialize, so the base setup runs with them
            // already in place.
            base.functionno = 1901;
            base.PageParams["Dtypeid"] = "";
            this.UseDoublePage = false;

            base.Initialize();
         }

        #endregion



        #region 基类障碍方法
        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZDepartmentMonthPayStructPageDataSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion

    }
    [System.Serializable]
    public class GZDepartmentMonthPayStructPageDataSource : BaseReportPagerSource
    {
        public GZDepartmentMonthPayStructPageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        { }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@Itemid", queryParams.GetValue<int>("SelectIndex1"));
            dbHelper.AddParameter("@Dtypeid", queryParams.GetValue<string>("Dtypeid"));
            dbHelper.AddParameter("@AccountYear", queryParams.GetValue<string>("SelectIndex2"));
            DataTable[] dts = dbHelper.ExecuteProcedureEx("P_XIWA_GetGZDepartmentMonthStruct");
            // When the procedure returns a second result set, it becomes the summary table; the
            // first set always supplies the grid rows.
            if (dts.Length > 1)
                this.doSumTable = dts[1];
            return dts[0];
        }
    }
}
