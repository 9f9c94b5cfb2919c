/*
 * Report proxy with no methods of its own; it only points BaseReportServiceProxy at the online
 * query service path.
 */
using Carpa.Net;
using Carpa.Collections;

using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WorkTable.Report.Proxy
{
    public class OnlineQueryServiceProxy : BaseReportServiceProxy
    {
        public OnlineQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.Report.OnlineQueryService.ajax")
        {
        }
    
    }
}
