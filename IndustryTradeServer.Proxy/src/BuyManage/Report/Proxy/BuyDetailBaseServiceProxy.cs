/*
 * Abstract base for buy-detail report proxies; it only forwards a subclass's service path upward.
 */
using Carpa.Net;
using Carpa.Collections;

using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public abstract class BuyDetailBaseServiceProxy : DetailReportParentServiceProxy
    {
        /// <summary>
        /// Subclasses must supply their own service path here.
        /// </summary>
        protected BuyDetailBaseServiceProxy(string servicePath)
            : base(servicePath)
        {
        }
    }
}
