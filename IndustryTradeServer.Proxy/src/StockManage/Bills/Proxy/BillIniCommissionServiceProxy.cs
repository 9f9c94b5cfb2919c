/*
 * Proxy for the initial commission bill service. It adds no methods and only sets the endpoint
 * path.
 */
using CommonServer.Bills.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    public class BillIniCommissionServiceProxy : BillParentServiceProxy
    {
        public BillIniCommissionServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillIniCommissionService.ajax")
        { }
    }
}
