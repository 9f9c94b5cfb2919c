/*
 * Runs the stock batch-number quantity summary page. Initialize sets the title, and SetQueryParams
 * adds Filter = 1 to the base parameters. The two grid paths return
 * StockBatchNumberQuntityGatherDataSource or the Other variant, both built on the application
 * connection string.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using CommonServer.Report;
    using Galbenia.XiWa;
    using Galbenia.XiWa.Script;
    using ServerCommonLibrary.Common;
    using Galbenia.Web.Ajax;
    using ServerCommonLibrary.Proc;
    using Galbenia.Web.Script;

    /// <summary>
    /// 存货批号数量汇总表
    /// </summary>
    public class StockBatchNumberQuntityGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject newQueryParam = queryParams.Clone();
            this.Context["Title"] = "存货批号数量汇总表";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Filter is written after base.SetQueryParams, so the value 1 overrides anything the
            // base put under that key.
            queryParams["Filter"] = 1;
        }

        public  override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockBatchNumberQuntityGatherDataSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBatchNumberQuntityGatherDataSourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }
    }
}
