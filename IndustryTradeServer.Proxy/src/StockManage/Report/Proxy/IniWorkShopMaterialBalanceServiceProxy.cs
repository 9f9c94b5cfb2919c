/*
 * Proxy with no calls of its own; it only binds the inherited IniGoodsParentServiceProxy behaviour
 * to the IniWorkShopMaterialBalanceService path.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class IniWorkShopMaterialBalanceServiceProxy : IniGoodsParentServiceProxy
    {
        public IniWorkShopMaterialBalanceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniWorkShopMaterialBalanceService.ajax") { }
    }
}
