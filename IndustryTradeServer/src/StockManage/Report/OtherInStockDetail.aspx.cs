/*
 * Backs the detail report of other stock-in entries: after the base setup it puts the report
 * title, a cost-visibility marker and a GM flag into the page context. It hands the grid one of
 * two pager data sources over the app connection string, one for each paging mode the base report
 * asks for.
 */
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 其他入库报表（明细表）
    /// </summary>
    public class OtherInStockDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            string cMode = queryParams.GetValue<string>("cMode");
            base.Context["OtherStockDetail"] = "其他入库报表（明细表）";
            // An empty string when the user may view cost for this report's function code, and
            // "***" otherwise, so the page can put a mask in place of cost values.
            base.Context["ViewCost"] = ServerCommonLibrary.Common.CommonFunc.CheckViewCost((int)GNFunctionCode.OtherStockDetailReport) ? "" : "***";
            base.Context["IsGM"] = CommonFunc.IsGM() ? true : false;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new OtherStockDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new OtherStockDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
