/*
 * Report page whose grid is fed by a paged source. That source calls P_XIWA_GetPieceWork with the
 * chosen period index and DTypeId. The first returned table gives the rows, and a second one, if
 * present, gives the totals.
 */
using ServerCommonLibrary;
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.Report
{
    public class GZPieceWorkQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            // These settings are made before base.Initialize so they are already in place when it
            // runs.
            functionno = 1286;
            UseDoublePage = false;
            base.Initialize();
        }

        [WebMethod]
        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Each request builds a new data source from the shared connection string and the
            // client's query parameters.
            return new GZPieceWorkQueryPageDataSource(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class GZPieceWorkQueryPageDataSource : BaseReportPagerSource
    {
        private DataTable allGXItems;

        public GZPieceWorkQueryPageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The list from GZDbHelp.GetGXList is loaded once for each data source instance, when
            // it is built.
            allGXItems = IndustryTradeServer.WAManage.BusinessManage.GZDbHelp.GetGXList();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@Period", queryParams.GetValue<int>("SelectIndex"));
            dbHelper.AddParameter("@DTypeID", queryParams.GetValue<string>("DTypeId"));
            // The procedure can return several tables. A second table, if present, becomes the sum
            // table, and the first always holds the rows.
            DataTable[] dt = dbHelper.ExecuteProcedureEx("P_XIWA_GetPieceWork");
            if (dt.Length > 1) doSumTable = dt[1];
            return dt[0];
        }
    }
}
