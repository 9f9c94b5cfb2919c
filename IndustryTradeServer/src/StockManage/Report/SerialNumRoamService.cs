/*
 * Page service for the SerialNumRoam report. Initialize and SetQueryParams only defer to
 * DetailReportParentService, so the base decides the parameters. GetGridData builds
 * SerialNumRoamDataSource and GetGridDataByServerPager builds SerialNumRoamDataSourceOther, both
 * on the application connection string and the same query parameters.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.StockManage.Report
{
    public class SerialNumRoamService:DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 覆盖方法参数设置
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        /// <summary>
        /// 实现查询结果集方法
        /// </summary>
        /// <param name="queryParams">自定义参数</param>
        /// <returns>返回报表查询结果集实现类</returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SerialNumRoamDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SerialNumRoamDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
