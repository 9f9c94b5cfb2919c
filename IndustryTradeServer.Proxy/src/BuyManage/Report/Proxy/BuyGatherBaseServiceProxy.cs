/*
 * Abstract base that only forwards a subclass's service path to GatherReportParentServiceProxy.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public abstract class BuyGatherBaseServiceProxy : GatherReportParentServiceProxy
    {
        protected BuyGatherBaseServiceProxy(string servicePath) : base(servicePath)
        {
        }
    }
}
