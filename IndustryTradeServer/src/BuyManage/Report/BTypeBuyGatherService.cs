/*
 * Gather report service that sets its function number, shows detail only when permission 2209 is
 * granted, adds an empty STypeId filter to the base query parameters, and returns one of two
 * gather data sources depending on which pager path the base class calls.
 */
using System.Transactions;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    public class BTypeBuyGatherService : BuyGatherBaseService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize, so the value is already in place while the base
            // setup runs.
            this.functionno = 1712;
            base.Initialize();     
            this.Context["IsShowDetail"] = ServerCommonLibrary.Common.CommonFunc.GetLimit(2209);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Added after the base defaults, so an empty STypeId is always part of the query
            // parameters.
            queryParams["STypeId"] = "";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            StockBuyGatherDataSource source = new StockBuyGatherDataSource(AppUtils.ConnectionString, queryParams);
            return source;
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            StockBuyGatherDataSourceOther source = new StockBuyGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
            return source;
        }
    }
}
