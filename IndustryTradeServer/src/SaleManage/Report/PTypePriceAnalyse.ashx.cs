/*
 * Serves the stock price analysis page: it sets the caption and builds either analysis data source
 * from the page parameters.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 存货价格分析 业务逻辑;
    /// </summary>
    public class PTypePriceAnalyseService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["FormCaption"] = "存货价格分析";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Both data sources are built from this.PageParams cast to HashObject, rather than
            // from the queryParams argument.
            return new SaleAnalyseShowDataSource(AppUtils.ConnectionString, (HashObject)this.PageParams);
        }

        /// <summary>
        /// 通过数据库分页呈现数据;
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SaleAnalyseShowDataSourceOther(AppUtils.ConnectionString, (HashObject)this.PageParams);
        }
    }
}
