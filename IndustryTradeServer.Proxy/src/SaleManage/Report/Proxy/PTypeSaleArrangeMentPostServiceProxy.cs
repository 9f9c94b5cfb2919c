/*
 * Binds the inherited SellGatherBaseServiceProxy calls to the PTypeSaleArrangeMentPost service
 * address. Every member it uses comes from the base class.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class PTypeSaleArrangeMentPostServiceProxy : SellGatherBaseServiceProxy
    {
        public PTypeSaleArrangeMentPostServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.PTypeSaleArrangeMentPostService.ajax") { }
    }
}
