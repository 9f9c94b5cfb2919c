/*
 * Registers the initial workshop material detail page under function number 2156 and puts its
 * caption and query parameters into Context. It creates the grid's data source from the
 * application connection string.
 */
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.StockManage.Report
{
    public class IniWorkShopMaterialDetailService:DetailReportParentService
    {
        public override void Initialize()
        {
            this.PageParams["FunNo"] = 2156;
            base.Initialize();
            this.Context["FormCaption"] = "期初车间材料明细表";
            this.Context["queryParams"] = queryParams;
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniWorkShopMaterialDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
    }
}
