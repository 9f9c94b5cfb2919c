/*
 * Points the inherited buy gather proxy at the stock buy gather service path, adding nothing else.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class StockBuyGatherServiceProxy : BuyGatherBaseServiceProxy
    {
        public StockBuyGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.StockBuyGatherService.ajax")
        {
        }
    }
}
