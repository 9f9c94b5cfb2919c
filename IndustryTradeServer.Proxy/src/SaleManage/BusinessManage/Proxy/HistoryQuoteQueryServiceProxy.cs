/*
 * Binds a page proxy to one service path and declares no operations, so callers rely on inherited
 * PageServiceProxy members.
 */
namespace IndustryTradeServer.SaleManage.BusinessManage.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;


    public class HistoryQuoteQueryServiceProxy : PageServiceProxy
    {
        public HistoryQuoteQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.BusinessManage.HistoryQuoteQueryService.ajax")
        {
        }
    }
}
