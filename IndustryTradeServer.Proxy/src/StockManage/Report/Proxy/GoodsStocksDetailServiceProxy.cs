/*
 * Declares only a constructor, which aims every operation inherited from
 * DetailReportParentServiceProxy at this detail report's service path.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    /// <summary>
    /// 商品收发明细表 服务代理
    /// </summary>
    public class GoodsStocksDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public GoodsStocksDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStocksDetailService.ajax") { }




    }

}
