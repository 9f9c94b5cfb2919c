/*
 * Abstract base for warning proxies that adds nothing to BaseReportServiceProxy beyond passing
 * along the service path each subclass gives.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
    public abstract class BaseWarningParentServiceProxy : BaseReportServiceProxy
    {
        /// <summary>
        /// Being protected, it can only be reached from subclasses, which fix their own path.
        /// </summary>
        protected BaseWarningParentServiceProxy(string servicePath)
            : base(servicePath)
        {

        }
    }
}
