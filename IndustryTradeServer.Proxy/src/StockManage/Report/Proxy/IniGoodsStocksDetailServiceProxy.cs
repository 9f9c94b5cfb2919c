/*
 * Points the inherited detail-report base proxy at the IniGoodsStocksDetailService path, with no
 * further members.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class IniGoodsStocksDetailServiceProxy: CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public IniGoodsStocksDetailServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniGoodsStocksDetailService.ajax")
        {
        }
    }
}
