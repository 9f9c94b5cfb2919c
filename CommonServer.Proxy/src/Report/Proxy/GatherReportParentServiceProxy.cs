/*
 * Abstract layer over BaseReportServiceProxy that only passes the service path chosen by a
 * subclass to the base constructor.
 */
namespace CommonServer.Report.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;

    public abstract class GatherReportParentServiceProxy : BaseReportServiceProxy
    {
        protected GatherReportParentServiceProxy(string servicePath) : base(servicePath){ }
    }
}
