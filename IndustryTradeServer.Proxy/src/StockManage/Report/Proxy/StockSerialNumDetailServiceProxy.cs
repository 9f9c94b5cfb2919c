/*
 * Binds a detail-report proxy to the server path of the stock serial number detail service and
 * adds no operations of its own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class StockSerialNumDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public StockSerialNumDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockSerialNumDetailService.ajax")
        { }
    }
}
