/*
 * Detail report service for the stock serial number roam report; its Initialize and SetQueryParams
 * overrides only call the base. GetGridData and GetGridDataByServerPager return the client-paged
 * and server-paged sources, each opened on AppUtils.ConnectionString with the same query
 * parameters.
 */
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    public class StockSerialNumRoamService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

        }
 


 

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {

            return new StockSerialNumRoamDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockSerialNumRoamDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
