/*
 * Backs the purchase-order warning report. It sets a function number during initialization and
 * returns grid sources built from the application connection string and the query parameters.
 */
namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    using ServerCommonLibrary.Common;
    using Galbenia.Web.Script;
    using CommonServer.Report;

    /// <summary>
    /// 采购订单预警统计服务
    /// </summary>
    public class BuyOrderWarningService : BaseWarningParentService
    {
        #region 常规
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // Assigned before base.Initialize runs, so the value is already set during base
            // initialization.
            functionno = 1089;
            base.Initialize();
        }


        #endregion
        /// <summary>
        /// Each call builds a new source, and the choice of method decides between the two pager
        /// source types.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyOrderWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyOrderWarningPagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
