/*
 * Page service for the initial consignment balance detail report. It sets its function number and
 * caption, exposes the query parameters to the page in Context, and builds either
 * IniGoodsStocksComDetailDataSource or its server-paged variant for queries.
 */
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 期初委托结存单明细表
    /// </summary>
    public class IniGoodsStocksComDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            // FunNo is set before base.Initialize so that the base initialization already sees
            // 211401.
            PageParams["FunNo"] = 211401;
            base.Initialize();
            base.Context["FormCaption"] = "期初委托结存单明细表";
            base.Context["queryParams"] = queryParams;
        }

        /// <summary>
        /// 实现查询结果集方法
        /// </summary>
        /// <param name="queryParams">自定义参数</param>
        /// <returns>返回报表查询结果集实现类</returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniGoodsStocksComDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniGoodsStocksComDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
