/*
 * Backs a warehouse stock balance report page. Initialize sets the function number, runs the base
 * setup, then publishes the caption, the query parameters and a second data source. The second
 * data source is database-paged or server-paged according to IsDBToPager. The two overrides build
 * the main-grid source for each paging mode.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using Galbenia.Web.Script;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System.Web;
    using Galbenia.XiWa;
    using Galbenia.Web.Ajax;
    using Galbenia.Web;
    using CommonServer.Report;
    
    public class GoodsStocksFactService : GatherReportParentService
    {
        public override void Initialize()
        {
            // FunNo is set before base.Initialize so it is already in PageParams when the base
            // setup runs.
            PageParams["FunNo"] = 1990;
            base.Initialize();
            Context["FormCaption"] = "仓库库存余额表"; //标题
            Context["queryParams"] = queryParams;
            // Only a clone is changed, so cMode 'P' reaches only the second source while the
            // queryParams published above stay unchanged.
            IHashObject repostcondition1 = queryParams.Clone();
            repostcondition1["cMode"] = 'P';
            if (IsDBToPager())
            {
                Context["dataSource2"] = new GoodsStocksFactDataSource2(AppUtils.ConnectionString, (HashObject)repostcondition1);
            }
            else
            {
                Context["dataSource2"] = new GoodsStocksFactDataSource2Other(AppUtils.ConnectionString, (HashObject)repostcondition1);
            }
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStocksFactDataSource1(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsStocksFactDataSource1Other(AppUtils.ConnectionString, queryParams);
            
        }

        /// <summary>
        /// 根据会计期组件日期查询会计期的起始日期
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string CurrJxcPeriodToStartDate()
        {
            return CommonFunc.CurrJxcPeriodToStartDate();
        }
    }
}
