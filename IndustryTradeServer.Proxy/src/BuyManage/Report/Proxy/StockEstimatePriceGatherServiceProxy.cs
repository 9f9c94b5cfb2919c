/*
 * Binds a GatherReportParentServiceProxy to the stock estimate price gather service address; the
 * class adds nothing beyond its constructor.
 */
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class StockEstimatePriceGatherServiceProxy : GatherReportParentServiceProxy
    {
        public StockEstimatePriceGatherServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.BuyManage.Report.StockEstimatePriceGatherService.ajax" )
        {}

    }
}
