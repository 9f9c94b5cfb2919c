/*
 * Backs an other-in-stock summary report. It masks cost values when the user may not view cost,
 * pins the statistics type, and builds the report source for each paging mode.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using Galbenia.Web.Script;
    using ServerCommonLibrary.Common;
    using System.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web;
    using Galbenia.XiWa;
    using CommonServer.Report;
    
    public class OtherInStockService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // ViewCost is empty when function 1834 allows viewing cost, and *** otherwise.
            Context["ViewCost"] = (CommonFunc.CheckViewCost(1834) ? "" : "***");
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // This runs after the base defaults, so it overrides any PTypeId they set.
            queryParams["PTypeId"] = "00000"; //统计类型：按商品
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new OtherStockDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new OtherStockDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
