using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    /// <summary>
    /// Declares no calls of its own; report calls come from the parent proxy.
    /// </summary>
    public class StockBatchNumberQuantityListServiceProxy : DetailReportParentServiceProxy
    {
        public StockBatchNumberQuantityListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockBatchNumberQuantityListService.ajax") { }
    }
}
