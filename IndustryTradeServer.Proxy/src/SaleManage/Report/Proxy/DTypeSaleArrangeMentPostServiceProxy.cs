/*
 * Binds a client proxy to the DTypeSaleArrangeMentPostService endpoint. It adds no members, so
 * every call it offers is inherited from SellGatherBaseServiceProxy.
 */
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SaleManage.Report.Proxy
{
    public class DTypeSaleArrangeMentPostServiceProxy : SellGatherBaseServiceProxy
    {
        public DTypeSaleArrangeMentPostServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.DTypeSaleArrangeMentPostService.ajax")
        {
            
        }
    }
}
