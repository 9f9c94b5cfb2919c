/*
 * Abstract base that only forwards a service path to the base report proxy; subclasses supply the
 * path.
 */
namespace IndustryTradeServer.FAManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public abstract class FinancialReportParentServiceProxy : BaseReportServiceProxy
    {
        protected FinancialReportParentServiceProxy(string servicePath) : base(servicePath)
        {
        }
    }
}
