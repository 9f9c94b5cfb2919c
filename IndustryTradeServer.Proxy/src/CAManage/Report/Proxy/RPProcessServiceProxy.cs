/*
 * Binds DetailReportParentServiceProxy to the RPProcessService report path, so all behaviour comes
 * from the base class.
 */
namespace IndustryTradeServer.CAManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public class RPProcessServiceProxy : DetailReportParentServiceProxy
    {
        public RPProcessServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.RPProcessService.ajax")
        {
        }
    }
}
