/*
 * Gathered work-ticket report. The service builds a pager data source for each grid request, and
 * that source runs P_GZ_QueryGZWorkTicketList with the query's type, grouping mode, date range and
 * type id.
 */
namespace IndustryTradeServer.WAManage.Report
{
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using CommonServer.Report;
    using System;
    using System.Data;
    using System.Web;
using ServerCommonLibrary.Common;

    public class GZWorkTicketGatherListService : GatherReportParentService
    {
        public override void Initialize()
        {
            // These are set before base.Initialize runs, so the empty szTypeId page parameter and
            // the single-page mode are already in place during base initialization.
            this.PageParams["szTypeId"] = "";
            this.UseDoublePage = false;
            base.Initialize();
        }

        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZWorkTicketGatherListPageDataSource(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class GZWorkTicketGatherListPageDataSource : BaseReportPagerSource
    {
        public GZWorkTicketGatherListPageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@szType", queryParams["SelectIndex"]);
            // IsGroup true sends mode L; false sends G.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<bool>("IsGroup") ? "L" : "G");
            dbHelper.AddParameter("@szDateBegin", queryParams["BeginDate"]);
            dbHelper.AddParameter("@szDateEnd", queryParams["EndDate"]);
            dbHelper.AddParameter("@szTypeid", queryParams["szTypeId"]);
            return dbHelper.ExecuteProcedure("P_GZ_QueryGZWorkTicketList");
        }
    }
}
