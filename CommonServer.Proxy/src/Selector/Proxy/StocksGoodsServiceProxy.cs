/*
 * Gives GoodsInfoServiceProxy the stocks goods service URL; every call this class offers comes
 * from that base.
 */
namespace CommonServer.Selector.Proxy
{
    /// <summary>
    /// 库存查询服务代理
    /// </summary>
	public class StocksGoodsServiceProxy : GoodsInfoServiceProxy
    {
        public StocksGoodsServiceProxy()
            : base("CommonServer/CommonServer.Selector.StocksGoodsService.ajax")
        {
        }
    }
}
