/*
 * Has only a constructor: everything comes from IniGoodsParentServiceProxy, bound here to this
 * report's service path.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    /// <summary>
    /// 商品期初库存汇总表 服务代理
    /// </summary>
    public class IniGoodsStockGroupServiceProxy : IniGoodsParentServiceProxy
    {
        public IniGoodsStockGroupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniGoodsStockGroupService.ajax") { }




    }

}
