/*
 * Sets up the stock purchase summary report. It sets its function number before base
 * initialisation, adds a caption and a permission flag for showing details, clears the stock
 * filter in the query parameters, and returns the client-paged or server-paged summary source.
 */
using Galbenia.Web.Ajax;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 存货采购汇总表
    /// </summary>
    public class StockBuyGatherService : BuyGatherBaseService
    {

        public override void Initialize()
        {
            functionno = 1711;
            base.Initialize();
            Context["VchOrderStatCaption"] = "存货采购汇总表";
            //是否显示详细信息权限
            Context["IsShowDetail"] = CommonFunc.GetLimit(2209);
        }

        protected override void SetQueryParams()
        {
            // PTypeId is set to an empty string after the base sets the query parameters, which
            // replaces any value the base placed there.
            base.SetQueryParams();
            //设置采购存货维度
            queryParams["PTypeId"] = "";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockBuyGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBuyGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
