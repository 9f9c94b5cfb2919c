using Carpa.Net;
using System.ServiceModel.DomainServices.Client;
using Carpa.Collections;
using Carpa.Data;
using Carpa.Data.Linq;
using Carpa.Data.Store;

using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WorkTable.Report.Proxy
{
    /// <summary>
    /// Declares no extra methods; all calls come from BaseReportServiceProxy.
    /// </summary>
    public class OnlineQueryServiceProxy : BaseReportServiceProxy
    {
        public OnlineQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.Report.OnlineQueryService.ajax")
        {
        }
    
    }
}
