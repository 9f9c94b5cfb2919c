/*
 * Points the inherited gather-report base proxy at the OtherStockService path and adds nothing
 * else.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class OtherStockServiceProxy: CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
        public OtherStockServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.OtherStockService.ajax")
        {
        }
    }
}
